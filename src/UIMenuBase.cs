/*
 * Holds the level table and the static current level, counted from 1. Data.RenWuJiShaShu subtracts
 * 1 to index the table, and Awake publishes the component as _instance.
 */
using UnityEngine;

[System.Serializable]
public class GameLevelDate
{
    public bool SniperLevel;//狙击关
    public bool MineLevel;
    public int EnemyNums;//击杀目标
    public int HitHeadNums;//爆头目标
}

public class UIMenuBase : MonoBehaviour
{
    public static int CurrentSelectLevel = 1;//从1开始
    public static UIMenuBase _instance;
    public GameLevelDate[] gameLevelDates;

    void Awake()
    {
        _instance = this;
    }
}
