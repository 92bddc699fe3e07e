/*
 * The shared menu object, which shows or hides itself as a whole.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public static Menu instance;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void EnableObj (bool isEnable)
    {
        gameObject.SetActive(isEnable);
    }
}
