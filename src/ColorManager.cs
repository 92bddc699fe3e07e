/*
 * Picks the level's set of stack colours from the array, cycling through the sets.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static ColorManager instance;
    public ColorObj[] ColorArray;
    public ColorObj CurrentColorObj;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    /// <summary>
    /// Level 4 with three sets gives (4 - 1) % 3 = 0, the first set again.
    /// </summary>
    public void SetColor ()
    {
        // The colours cycle with the level.
        CurrentColorObj = ColorArray[(PlayerPrefs.GetInt("CurrentLevel", 1) - 1) % ColorArray.Length];
    }
}

[System.Serializable]
public class ColorObj
{
    public Color32[] StackArray;
}
