/*
 * Plays one of four clips as a one-shot through the object's audio source, one clip per method.
 * Awake stores the component in the static instance, so a second AudioManager would replace the
 * first.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioClip hitClip;
    public AudioClip niceClip;
    public AudioClip moneyClip;
    public AudioClip gDieClip;

    void Awake()
    {
        instance = this;
    }

    public void PlayHit()
    {
        audio.PlayOneShot(hitClip);
    }

    public void PlayNiceSound()
    {
        audio.PlayOneShot(niceClip);
    }

    public void MoneyTakeSound()
    {
        audio.PlayOneShot(moneyClip);
    }

    public void PlayGDie()
    {
        audio.PlayOneShot(gDieClip);
    }
}
