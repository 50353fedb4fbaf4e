/*
 * Runs the in-game labels. Once StartShowTime stores the current time, each Update writes the
 * whole seconds since then to TimeLabel. RushColor paints one ranking row yellow and the rest
 * white.
 */
using UnityEngine;

public class UIGameIn : MonoBehaviour
{
    public static bool isAutoShoot = false;
    public static UIGameIn instance;
    public GameObject HeadShot;//爆头提示
    public GameObject LeadRank;//自己的排名
    public GameObject[] rankings;//排行榜每一行
    public string[] RankName;
    public UILabel TimeLabel;//本波时间
    /// <summary>
    /// A value of -1 means no wave time has started, and Update leaves TimeLabel alone.
    /// </summary>
    private float showTime = -1;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (showTime >= 0)
        {
            // The cast truncates, so 2.98 seconds shows as 2.
            TimeLabel.text = "" + (int)(Time.time - showTime);
        }
    }

    /// <summary>
    /// 开始显示新一波的时间
    /// </summary>
    public void StartShowTime()
    {
        showTime = Time.time;
    }

    /// <summary>
    /// 标出自己所在的行，whereMe从1开始，0表示不在榜上
    /// </summary>
    public void RushColor(int whereMe)
    {
        for (int i = 0; i < rankings.Length; i++)
        {
            // whereMe 3 marks rankings[2]. Since i + 1 is never 0, a whereMe of 0 leaves every row
            // white.
            Color color = i + 1 == whereMe ? Color.yellow : Color.white;
            rankings[i].transform.FindChild("name").GetComponent<UILabel>().color = color;
            rankings[i].transform.FindChild("KillCount").GetComponent<UILabel>().color = color;
        }
    }
}
