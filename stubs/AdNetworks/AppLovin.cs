/*
 * Plain stand-in for the AppLovin SDK (not rebuilt), written from the project's callers
 * (AdsSystemAppLovin, AppLovinController). Events reach the listener object named by
 * SetUnityAdListener through SendMessage("onAppLovinEventReceived", event). A preload answers on a
 * later frame: LOADEDINTER, or LOADINTERFAILED when APPLOVIN is listed in ADS_NO_FILL; a shown
 * interstitial is logged (DISPLAYEDINTER) and closes on a later frame (HIDDENINTER).
 */
using System;
using UnityEngine;

public static class AppLovin
{
    private static bool initialized;
    private static string listener;
    private static bool interstitialLoaded;

    static AppLovin()
    {
        EngineHost.Resetting += () =>
        {
            initialized = false;
            listener = null;
            interstitialLoaded = false;
        };
    }

    public static void InitializeSdk()
    {
        initialized = true;
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    public static void PreloadInterstitial()
    {
        bool fill = initialized && !NoFill();
        EngineHost.RunNextFrame(() =>
        {
            interstitialLoaded = fill;
            Send(fill ? "LOADEDINTER" : "LOADINTERFAILED");
        });
    }

    public static void ShowInterstitial()
    {
        if (!interstitialLoaded)
        {
            EngineHost.RunNextFrame(() => Send("LOADINTERFAILED"));
            return;
        }
        interstitialLoaded = false;
        EngineHost.Log("[ad] APPLOVIN interstitial shown");
        Send("DISPLAYEDINTER");
        EngineHost.RunNextFrame(() =>
        {
            EngineHost.Log("[ad] APPLOVIN interstitial closed");
            Send("HIDDENINTER");
        });
    }

    // Nothing in the project shows the rewarded ad; the load is only logged.
    public static void LoadRewardedInterstitial()
    {
        bool fill = initialized && !NoFill();
        EngineHost.RunNextFrame(() => EngineHost.Log("[ad] APPLOVIN rewarded " + (fill ? "loaded" : "failed")));
    }

    private static void Send(string ev)
    {
        GameObject target = listener == null ? null : GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
    }

    private static bool NoFill()
    {
        string list = Environment.GetEnvironmentVariable("ADS_NO_FILL") ?? "";
        return Array.Exists(list.Split(','), n => n.Trim().Equals("APPLOVIN", StringComparison.OrdinalIgnoreCase));
    }
}
