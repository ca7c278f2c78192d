/*
 * Plain stand-in for the Chartboost SDK (not rebuilt), written from the project's callers
 * (AdsSystemChartboost). A cached interstitial answers on a later frame: cached, or failed when
 * CHARTBOOST is listed in ADS_NO_FILL; a shown one is logged and closes on a later frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Only NoAdFound exists here; the SDK's CBImpressionError also names other failures, such as
    /// network and internal errors.
    /// </summary>
    public enum CBImpressionError
    {
        NoAdFound
    }

    public static class Chartboost
    {
        /// <summary>
        /// The SDK also raises didDisplayInterstitial, didClickInterstitial and
        /// didCloseInterstitial, which this stub lacks.
        /// </summary>
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;

        private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        static Chartboost()
        {
            EngineHost.Resetting += () =>
            {
                didCacheInterstitial = null;
                didFailToLoadInterstitial = null;
                didDismissInterstitial = null;
                cached.Clear();
            };
        }

        public static void cacheInterstitial(CBLocation location)
        {
            bool fill = !NoFill();
            EngineHost.RunNextFrame(() =>
            {
                if (fill)
                {
                    cached.Add(location);
                    if (didCacheInterstitial != null) didCacheInterstitial(location);
                }
                else
                {
                    Fail(location);
                }
            });
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!cached.Remove(location))
            {
                EngineHost.RunNextFrame(() => Fail(location));
                return;
            }
            EngineHost.Log("[ad] CHARTBOOST interstitial shown");
            EngineHost.RunNextFrame(() =>
            {
                EngineHost.Log("[ad] CHARTBOOST interstitial closed");
                if (didDismissInterstitial != null) didDismissInterstitial(location);
            });
        }

        private static void Fail(CBLocation location)
        {
            if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
        }

        private static bool NoFill()
        {
            string list = Environment.GetEnvironmentVariable("ADS_NO_FILL") ?? "";
            return Array.Exists(list.Split(','), n => n.Trim().Equals("CHARTBOOST", StringComparison.OrdinalIgnoreCase));
        }
    }
}
