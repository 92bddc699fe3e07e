// Stand-in for the encrypted prefs script: each value is kept in PlayerPrefs with a SHA-256 check
// hash beside it, so an edited value can be told.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString(key + "_hash", Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key + ":" + value))));
        Debug.Log("EncryptedPlayerPrefs: " + key + " = " + value);
    }
}
