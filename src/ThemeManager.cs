/*
 * Activates one theme object per level, cycling through ThemeArray, and flags whether it is the
 * ice theme.
 */
using UnityEngine;

public class ThemeManager : MonoBehaviour
{
    public static ThemeManager instance;
    public GameObject[] ThemeArray;
    public int iceThemeNo;
    public bool isIceTheme;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void SetTheme ()
    {
        // The theme cycles with the level.
        int themeNo = (PlayerPrefs.GetInt("CurrentLevel", 1) - 1) % ThemeArray.Length;
        // With three themes, level 5 gives (5 - 1) % 3 = 1.
        for (int i = 0; i < ThemeArray.Length; i++) {
            ThemeArray[i].SetActive(i == themeNo);
        }
        isIceTheme = themeNo == iceThemeNo;
    }
}
