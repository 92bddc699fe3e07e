/*
 * Reads the device's system language once when the object starts.
 */
using UnityEngine;

public class GetSystemLanguage : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetLanguage();
    }

    void GetLanguage()
    {
        SystemLanguage language = Application.systemLanguage;
    }
}
