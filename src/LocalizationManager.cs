/*
 * Fills a key-to-text table when it wakes and answers lookups from it; the first instance to awake
 * is the shared one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads StreamingAssets/Localization.txt, one KEY=Value a line, once at Awake.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;
    Dictionary<string, string> localizedText = new Dictionary<string, string>();

    void Awake ()
    {
        if (instance == null)
            instance = this;

        foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Localization.txt"))) {
            // The split is at the first '=', so "PLAY=Go = now" gives key PLAY and value "Go =
            // now"; lines with no '=' or starting with one are skipped, and a repeated key keeps
            // its last value.
            int split = line.IndexOf('=');
            if (split > 0)
                localizedText[line.Substring(0, split)] = line.Substring(split + 1);
        }
    }

    public string GetLocalizedValue (string key)
    {
        // A key not in the table throws KeyNotFoundException.
        return localizedText[key];
    }
}
