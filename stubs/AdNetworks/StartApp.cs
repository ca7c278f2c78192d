/*
 * Plain stand-in for the StartApp SDK (not rebuilt), written from the project's callers
 * (AdsSystemStartApp, StartAppBackPlugin). A load answers on a later frame: loaded, or no ad when
 * STARTAPP is listed in ADS_NO_FILL. showAd shows a loaded ad (logged), which stays up until
 * onBackPressed closes it.
 */
using System;
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        private static bool loaded;
        private static bool showing;

        static StartAppWrapper()
        {
            EngineHost.Resetting += () =>
            {
                loaded = false;
                showing = false;
            };
        }

        // The stand-in has nothing to set up.
        public static void init()
        {
        }

        public static void loadAd()
        {
            bool fill = !NoFill();
            EngineHost.RunNextFrame(() => loaded = loaded || fill);
        }

        public static bool showAd()
        {
            if (!loaded || showing) return false;
            loaded = false;
            showing = true;
            EngineHost.Log("[ad] STARTAPP interstitial shown");
            return true;
        }

        // True while an ad is up, which closes it; false lets the caller handle the back key.
        public static bool onBackPressed(string gameObjectName)
        {
            if (!showing) return false;
            showing = false;
            EngineHost.Log("[ad] STARTAPP interstitial closed");
            return true;
        }

        private static bool NoFill()
        {
            string list = Environment.GetEnvironmentVariable("ADS_NO_FILL") ?? "";
            return Array.Exists(list.Split(','), n => n.Trim().Equals("STARTAPP", StringComparison.OrdinalIgnoreCase));
        }
    }
}
