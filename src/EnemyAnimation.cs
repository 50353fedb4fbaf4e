/*
 * Plays an animation by name. When the name ends in "reload", it schedules ReloadOver after
 * reloadTime seconds, which sends ReloadComplete to the object's scripts.
 */
using UnityEngine;

/// <summary>
/// 敌人身上：按名字播放动作，换弹动作播完后通知换弹完成
/// </summary>
public class EnemyAnimation : MonoBehaviour
{
    public float reloadTime = 2;//换弹动作时长

    void playAnimByName(string animName)
    {
        animation.Play(animName);
        if (animName.EndsWith("reload"))
        {
            Invoke("ReloadOver", reloadTime);
        }
    }

    void ReloadOver()
    {
        SendMessage("ReloadComplete");
    }
}
