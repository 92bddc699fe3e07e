// Stand-ins for the outside services the game calls, none of which can run here: the publisher's ad
// and analytics SDK (VoodooSauce), the ad mediation (AdsManagerInfo), the analytics service
// (Custom_Gameanalytics), the phone's vibration (CustomHaptic) and the Low Poly Water asset. Each
// prints what it is asked; ads have no network, so they call straight back.
using System;
using UnityEngine;

public static class VoodooSauce
{
    public static string GetPlayerCohort() => "";
    public static void OnGameStarted() => Debug.Log("VoodooSauce: game started");
    public static void OnGameFinished(bool levelComplete, long score) => Debug.Log("VoodooSauce: game finished, complete " + levelComplete + ", score " + score);
    public static void TrackCustomEvent(string eventName) => Debug.Log("VoodooSauce: event " + eventName);

    public static void ShowInterstitial(Action callback)
    {
        Debug.Log("VoodooSauce: interstitial asked for, no ad network");
        callback();
    }
}

public class AdsManagerInfo
{
    public static AdsManagerInfo Instance { get; } = new AdsManagerInfo();

    public void AddInsertScreenAds(Action callback)
    {
        Debug.Log("Ads: interstitial, no ad network");
        callback();
    }

    public void ShowBanner(Action callback)
    {
        Debug.Log("Ads: banner, no ad network");
        callback();
    }
}

public class Custom_Gameanalytics : MonoBehaviour
{
    public static Custom_Gameanalytics instance;

    public enum ProgressionState { Start, Complete, Fail }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void SendProgressionEvent(ProgressionState state, string progression) => Debug.Log("Analytics: " + state + " " + progression);
    public void SendDesignEvent(string eventName) => Debug.Log("Analytics: design " + eventName);
}

public class CustomHaptic : MonoBehaviour
{
    public static CustomHaptic instance;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void Trigger_Medium() => Debug.Log("Haptic: medium");
    public void Trigger_Heavy() => Debug.Log("Haptic: heavy");
}

namespace LPWAsset
{
    public class LowPolyWaterScript : MonoBehaviour { }
}
