/*
 * Publishes itself as instance in Awake and carries LineEffectTran.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public Transform LineEffectTran;//子弹轨迹

    void Awake()
    {
        instance = this;
    }
}
