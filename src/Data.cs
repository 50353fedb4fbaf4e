/*
 * Keeps the game's shared state in statics: mode, play state, difficulty, per-gun damage and
 * counters, read and written by Program and the scripts. The kill target is not stored; it is read
 * from UIMenuBase's level table on each access.
 */
using UnityEngine;

/// <summary>
/// 游戏数据：模式、状态、难度、枪械和计数
/// </summary>
public class Data
{
    public enum Mode
    {
        RenWu,
        Custom
    }

    public enum GState
    {
        GAME_PLAY,
        GAME_PAUSE
    }

    public static Mode MoShi = Mode.RenWu;//游戏模式
    public static GState YouxiZhuangTai = GState.GAME_PAUSE;//游戏状态
    public static float DiRenZhiLi = 1;//敌人智力（自定义难度）
    public static int CurMapIndex = 1;//当前地图

    /// <summary>
    /// Damage per gun, indexed by ShiYongQiang: index 0 gives 40, and any index past 2 is out of
    /// range.
    /// </summary>
    public static float[] QiangShaShangLi = { 40, 55, 70 };//每把枪的伤害
    public static int ShiYongQiang = 0;//使用的枪

    public static int KillCount = 0;
    public static int HeadShotCount = 0;
    public static int JinBiShu = 0;//金币数
    public static int RewardCoins = 0;
    public static int RewardScores = 0;
    public static int JiShaShu = 0;//本关击杀数
    public static int CustomWaveJiShaShu = 0;

    /// <summary>
    /// 本关的击杀目标
    /// </summary>
    public static int RenWuJiShaShu
    {
        // CurrentSelectLevel counts from 1, hence the minus one. This needs UIMenuBase._instance
        // set and the level within 1..Length; with DemoScene's table, level 2 gives 6.
        get { return UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].EnemyNums; }
    }

    /// <summary>
    /// 保存金币数
    /// </summary>
    public static void BaoCunJinbiShu(int jinBiShu)
    {
        // Besides the static, the value is written to PlayerPrefs under the key JinBiShu.
        JinBiShu = jinBiShu;
        PlayerPrefs.SetInt("JinBiShu", jinBiShu);
    }
}
