using UnityEngine;

public class CountinueScreen : MonoBehaviour
{
    public static CountinueScreen instance;

    void Start ()
    {
        if (instance == null)
            instance = this;

        // The screen hides itself on Start, so it only appears through EnablePopup(true).
        gameObject.SetActive(false);
    }

    public void EnablePopup (bool isEnable)
    {
        gameObject.SetActive(isEnable);
    }
}
