/*
 * Shows or hides the popup root together with one chosen popup from its array.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    public static Popup instance;
    public GameObject[] PopUpArray;

    public enum PopUpEnum
    {
        ReadyForBossLevel
    }

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void EnableObj (bool isEnable, PopUpEnum popUp)
    {
        gameObject.SetActive(isEnable);
        // The enum value is the index: ReadyForBossLevel is 0.
        PopUpArray[(int)popUp].SetActive(isEnable);
    }
}
