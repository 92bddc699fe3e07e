/*
 * The first instance to awake is the shared one, holding the hit sound's pitch step that
 * SetClipCounter sets back to zero.
 */
using UnityEngine;

public class AudioManager_Pitch : MonoBehaviour
{
    public static AudioManager_Pitch instance;
    // The hit sound's pitch step.
    public int clipCounter;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void SetClipCounter ()
    {
        clipCounter = 0;
    }
}
