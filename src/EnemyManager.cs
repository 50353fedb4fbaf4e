/*
 * Spawns one prefab clone at each GangstersPoint and adds each one to EnemyNumbers. Moving to the
 * next level raises UIMenuBase.CurrentSelectLevel and zeroes Data.JiShaShu before the next wave is
 * spawned.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static int EnemyNumbers = 0;//场上敌人数量
    public static EnemyManager instance;
    public GameObject enemyPrefab;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 生成一波敌人：每个出生点一个
    /// </summary>
    public void CreateOneWaveEnemy()
    {
        // The limits are reset on every wave, so a new level starts with the same caps as the
        // first.
        Enemy.ResetGangster();
        //每次最多只有两个人干同一件事
        Enemy.fightingGCount = 2;
        Enemy.randomWalkGCount = 2;
        Enemy.hideGCount = 2;
        foreach (GameObject point in GameObject.FindGameObjectsWithTag("GangstersPoint"))
        {
            Instantiate(enemyPrefab, point.transform.position, point.transform.rotation);
            // The count only rises here; with DemoScene's three points, each wave adds 3.
            EnemyNumbers++;
        }
    }

    /// <summary>
    /// 下一关
    /// </summary>
    public void SetNextLvEnemy()
    {
        UIMenuBase.CurrentSelectLevel++;
        Data.JiShaShu = 0;
        CreateOneWaveEnemy();
    }
}
