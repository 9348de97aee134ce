// Stand-in for the Google Mobile Ads (AdMob) Unity plug-in, GoogleMobileAds.Api, v3-era API: banner,
// interstitial and reward-based video. No network and no ad server: every load succeeds after
// StandInClock.LoadSeconds of engine time, a shown interstitial closes after StandInClock.ShowSeconds, a
// shown reward video always pays its reward. Each ad event prints one "[ads stand-in] ..." line.
// Compiled into the game assembly, beside src/GoogleMobileAds/Api/Enums.cs (AdPosition) and
// src/GoogleMobileAds/Common/UnityMobileAds.cs.
// Visible state for the player and tests: BannerView.Showing (a loaded, not destroyed banner is on
// screen) and RewardBasedVideoAd.Instance.IsLoaded().
using System;
using System.Collections.Generic;
using ServiceStandIns;

namespace GoogleMobileAds.Api
{
    using UnityEngine;

    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[ads stand-in] initialized with app id " + appId);
        }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        // Banners loaded and not destroyed: they are on screen.
        static readonly List<BannerView> shown = new List<BannerView>();

        static BannerView()
        {
            Engine.Resetting += () => shown.Clear();
        }

        /// <summary>True while a banner is loaded and not destroyed, that is, shown at its position.</summary>
        public static bool Showing { get { return shown.Count > 0; } }

        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        int generation; // bumped by Destroy, so a load still pending is dropped

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable CS0067 // loads never fail here
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067

        public void LoadAd(AdRequest request)
        {
            int gen = generation;
            Debug.Log("[ads stand-in] banner " + adUnitId + " loading");
            StandInClock.After(StandInClock.LoadSeconds, () =>
            {
                if (gen != generation) return;
                if (!shown.Contains(this)) shown.Add(this);
                Debug.Log("[ads stand-in] banner " + adUnitId + " loaded, shown at " + position + " (" + size.Width + "x" + size.Height + ")");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            generation++;
            bool wasShown = shown.Remove(this);
            Debug.Log("[ads stand-in] banner " + adUnitId + " destroyed" + (wasShown ? ", no longer shown" : ""));
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        int generation; // bumped by Destroy and by each LoadAd, so stale callbacks are dropped

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public bool IsLoaded() { return loaded; }

        public void LoadAd(AdRequest request)
        {
            int gen = ++generation;
            Debug.Log("[ads stand-in] interstitial " + adUnitId + " loading");
            StandInClock.After(StandInClock.LoadSeconds, () =>
            {
                if (gen != generation) return;
                loaded = true;
                Debug.Log("[ads stand-in] interstitial " + adUnitId + " loaded");
            });
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("[ads stand-in] interstitial " + adUnitId + " not loaded, nothing shown");
                return;
            }
            loaded = false;
            int gen = generation;
            StandInClock.After(0, () =>
            {
                if (gen != generation) return;
                Debug.Log("[ads stand-in] interstitial " + adUnitId + " opened");
                // A full-screen ad sends the app to the background while it shows.
                Engine.ApplicationPause(true);
            });
            StandInClock.After(StandInClock.ShowSeconds, () =>
            {
                if (gen != generation) return;
                Debug.Log("[ads stand-in] interstitial " + adUnitId + " closed");
                Engine.ApplicationPause(false);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            generation++;
            loaded = false;
            Debug.Log("[ads stand-in] interstitial " + adUnitId + " destroyed");
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;

        static RewardBasedVideoAd()
        {
            // A new engine run gets a fresh singleton: no old subscribers, nothing loaded.
            Engine.Resetting += () => instance = null;
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null) instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        bool loaded;
        string adUnitId;
        int generation; // bumped by each LoadAd, so an older pending load is dropped

        RewardBasedVideoAd() { }

        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
#pragma warning disable CS0067 // loads never fail here
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067

        public bool IsLoaded() { return loaded; }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            int gen = ++generation;
            Debug.Log("[ads stand-in] reward video " + adUnitId + " loading");
            StandInClock.After(StandInClock.LoadSeconds, () =>
            {
                if (gen != generation || instance != this) return;
                loaded = true;
                Debug.Log("[ads stand-in] reward video " + adUnitId + " loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("[ads stand-in] reward video not loaded, nothing shown");
                return;
            }
            loaded = false;
            StandInClock.After(0, () =>
            {
                if (instance != this) return;
                Debug.Log("[ads stand-in] reward video " + adUnitId + " opened");
                Engine.ApplicationPause(true);
                OnAdOpening?.Invoke(this, EventArgs.Empty);
            });
            StandInClock.After(StandInClock.ShowSeconds, () =>
            {
                if (instance != this) return;
                var reward = new Reward { Type = "reward", Amount = 1 };
                Debug.Log("[ads stand-in] reward video " + adUnitId + " rewarded " + reward.Amount + " " + reward.Type);
                OnAdRewarded?.Invoke(this, reward);
                Debug.Log("[ads stand-in] reward video " + adUnitId + " closed");
                Engine.ApplicationPause(false);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
