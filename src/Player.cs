/*
 * Holds the player's blood. ApplyDamage subtracts each hit and clamps the value at 0, where it
 * sets the static isGameOver, after which further hits are ignored.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static bool isGameOver = false;
    public static bool isPressedFire = false;
    public float blood = 100;//血

    /// <summary>
    /// 被敌人打中
    /// </summary>
    void ApplyDamage(float damage)
    {
        if (isGameOver)
        {
            return;
        }
        blood -= damage;
        if (blood <= 0)
        {
            blood = 0;
            isGameOver = true;
        }
    }
}
