/*
 * The first instance to awake is the shared one; it plays the level-clear clip as a one-shot, not
 * cutting off other sounds.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioSource audioSource;
    public AudioClip LevelClearClip;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void PlayLevelClearSound ()
    {
        audioSource.PlayOneShot(LevelClearClip);
    }
}
