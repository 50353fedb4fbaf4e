/*
 * Holds the enemy's four gun clips and plays one as a one-shot per method. The methods are private
 * and take no arguments, so they are reached only by name, through reflection such as Host.Call.
 */
using UnityEngine;

/// <summary>
/// 敌人身上：枪声和换弹声
/// </summary>
public class EnemySound : MonoBehaviour
{
    public AudioClip ak47Shoot;
    public AudioClip m4a1Shoot;
    public AudioClip ak47Reload;
    public AudioClip m4a1Reload;

    void AK47ShootSound()
    {
        audio.PlayOneShot(ak47Shoot);
    }

    void M4a1ShootSound()
    {
        audio.PlayOneShot(m4a1Shoot);
    }

    void AK47ReloadSound()
    {
        audio.PlayOneShot(ak47Reload);
    }

    void M4a1ReloadSound()
    {
        audio.PlayOneShot(m4a1Reload);
    }
}
