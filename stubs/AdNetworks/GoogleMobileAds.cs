/*
 * Plain stand-in for the Google Mobile Ads (AdMob) SDK (not rebuilt), written from the project's
 * callers (AdsSystemAdMob, the client interfaces in src/GoogleMobileAds/Common). A load answers on
 * a later frame: loaded, or failed when ADMOB is listed in ADS_NO_FILL. A loaded banner that is not
 * hidden is on screen (BannerView.Visible) and logged; a shown interstitial is logged and closes on
 * a later frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        public IReadOnlyList<string> Keywords { get; private set; }

        private AdRequest(List<string> keywords)
        {
            Keywords = keywords;
        }

        public class Builder
        {
            private readonly List<string> keywords = new List<string>();

            public Builder AddKeyword(string keyword)
            {
                keywords.Add(keyword);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(keywords));
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Empty in this stub; the SDK's CustomNativeEventArgs carries the custom native ad that was
    /// loaded.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Only load and failure events exist here; the SDK's BannerView also raises OnAdOpening,
    /// OnAdClosed and OnAdLeavingApplication.
    /// </summary>
    public class BannerView
    {
        private static readonly List<BannerView> visible = new List<BannerView>();

        // Banners on screen, in the order they appeared.
        public static IReadOnlyList<BannerView> Visible { get { return visible; } }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public string AdUnitId { get; private set; }
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }

        private bool loaded;
        private bool hidden;
        private bool destroyed;

        static BannerView()
        {
            EngineHost.Resetting += () => visible.Clear();
        }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
        }

        public void LoadAd(AdRequest request)
        {
            bool fill = !AdMobFill.NoFill();
            EngineHost.RunNextFrame(() =>
            {
                if (destroyed) return;
                loaded = fill;
                Refresh(fill);
                if (fill)
                {
                    if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
                }
                else if (OnAdFailedToLoad != null)
                {
                    // The message is always "No fill" here, for the interstitial below too; the
                    // SDK gives the network's own error message.
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        public void Show()
        {
            bool wasHidden = hidden;
            hidden = false;
            Refresh(wasHidden);
        }

        public void Hide()
        {
            hidden = true;
            Refresh(false);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
            Refresh(false);
        }

        // Puts the banner on or off the screen; logs when a (new) ad appears.
        private void Refresh(bool newAd)
        {
            bool on = loaded && !hidden && !destroyed;
            if (!on)
            {
                visible.Remove(this);
                return;
            }
            if (!visible.Contains(this)) visible.Add(this);
            if (newAd) EngineHost.Log("[ad] ADMOB banner shown");
        }
    }

    /// <summary>
    /// The SDK's InterstitialAd also has IsLoaded, Destroy and the OnAdOpening and
    /// OnAdLeavingApplication events, which this stub lacks.
    /// </summary>
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public string AdUnitId { get; private set; }

        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            bool fill = !AdMobFill.NoFill();
            EngineHost.RunNextFrame(() =>
            {
                loaded = fill;
                if (fill)
                {
                    if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
                }
                else if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            EngineHost.Log("[ad] ADMOB interstitial shown");
            EngineHost.RunNextFrame(() =>
            {
                EngineHost.Log("[ad] ADMOB interstitial closed");
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }

    internal static class AdMobFill
    {
        public static bool NoFill()
        {
            string list = Environment.GetEnvironmentVariable("ADS_NO_FILL") ?? "";
            return Array.Exists(list.Split(','), n => n.Trim().Equals("ADMOB", StringComparison.OrdinalIgnoreCase));
        }
    }
}
