using UnityEngine;

public static class Custom_IDN
{
    // The app's store page.
    public static string GetRateLink ()
    {
        return "market://details?id=" + Application.identifier;
    }
}
