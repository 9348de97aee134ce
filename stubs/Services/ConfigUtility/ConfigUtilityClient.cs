// Stand-in for the ConfigUtility ("Callania") ad-mediation client SDK: banner, interstitial and reward
// video behind one client object, reporting through the listener interfaces of
// src/ConfigUtility/AdsCallBack.cs. No network and no ad server: every load succeeds after
// StandInClock.LoadSeconds of engine time, a shown ad is dismissed after StandInClock.ShowSeconds, a
// shown reward video always pays its reward, and a shown ad stays unloaded until the next load call.
// Each event prints one "[ads stand-in] ..." line. Compiled into the game assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using ServiceStandIns;

namespace ConfigUtility
{
    using UnityEngine;

    public interface IConfigUtilityClient
    {
        IInterstitialAdListener interadListener { get; }
        IRewardVideoAdListener rewardListener { get; }

        void initialize();
        void ShowBanner(int placement, BannerPosition position);
        void ForceUpdateBannerPosition(BannerPosition position);
        void SetBannerVisibility(bool show);
        void UpdateOrientation(int orientation);
        bool IsBannerLoaded();

        void LoadInterstitial();
        bool IsInterstitialLoaded(int placement);
        bool ShowInterstitial(int placement);
        IEnumerator ShowInterstitialCo(int placement, Action<bool> callback);

        void LoadRewardVideo();
        bool IsRewardLoaded();
        bool ShowRewardAd();
        IEnumerator ShowRewardAdCo(Action<bool> callback);

        void CleanUp();
    }

#pragma warning disable CS0067 // OnClick (and OnFailure, as loads never fail) are never raised here
    public class InterstitialAdListener : IInterstitialAdListener
    {
        public event EventHandler<EventArgs> OnSuccess;
        public event EventHandler<EventArgs> OnFailure;
        public event EventHandler<EventArgs> OnShow;
        public event EventHandler<EventArgs> OnClick;
        public event EventHandler<EventArgs> OnDismiss;

        internal void Loaded(object sender) { OnSuccess?.Invoke(sender, EventArgs.Empty); }
        internal void Shown(object sender) { OnShow?.Invoke(sender, EventArgs.Empty); }
        internal void Dismissed(object sender) { OnDismiss?.Invoke(sender, EventArgs.Empty); }
    }

    public class RewardVideoAdListener : IRewardVideoAdListener
    {
        public event EventHandler<EventArgs> OnSuccess;
        public event EventHandler<EventArgs> OnFailure;
        public event EventHandler<EventArgs> OnShow;
        public event EventHandler<EventArgs> OnFinishWithReward;
        public event EventHandler<EventArgs> OnClick;
        public event EventHandler<EventArgs> OnDismiss;

        internal void Loaded(object sender) { OnSuccess?.Invoke(sender, EventArgs.Empty); }
        internal void Shown(object sender) { OnShow?.Invoke(sender, EventArgs.Empty); }
        internal void Rewarded(object sender) { OnFinishWithReward?.Invoke(sender, EventArgs.Empty); }
        internal void Dismissed(object sender) { OnDismiss?.Invoke(sender, EventArgs.Empty); }
    }
#pragma warning restore CS0067

    public class ConfigUtilityClient : IConfigUtilityClient
    {
        // Clients whose banner is loaded and visible: it is on screen.
        static readonly HashSet<ConfigUtilityClient> bannerShown = new HashSet<ConfigUtilityClient>();

        static ConfigUtilityClient()
        {
            Engine.Resetting += () => bannerShown.Clear();
        }

        readonly InterstitialAdListener interstitial = new InterstitialAdListener();
        readonly RewardVideoAdListener reward = new RewardVideoAdListener();
        bool bannerLoading, bannerLoaded, bannerVisible;
        BannerPosition bannerPosition = BannerPosition.Bottom;
        bool interstitialLoading, interstitialLoaded;
        bool rewardLoading, rewardLoaded;
        int generation; // bumped by CleanUp, so pending loads and shows are dropped

        public IInterstitialAdListener interadListener { get { return interstitial; } }
        public IRewardVideoAdListener rewardListener { get { return reward; } }

        public void initialize()
        {
            Log("client initialized");
        }

        // Banner

        public void ShowBanner(int placement, BannerPosition position)
        {
            bannerPosition = position;
            bannerVisible = true;
            if (bannerLoaded)
            {
                UpdateBannerShown();
                return;
            }
            if (bannerLoading) return;
            bannerLoading = true;
            Log("banner " + placement + " loading");
            Later(StandInClock.LoadSeconds, () =>
            {
                bannerLoading = false;
                bannerLoaded = true;
                Log("banner " + placement + " loaded");
                UpdateBannerShown();
            });
        }

        public void ForceUpdateBannerPosition(BannerPosition position)
        {
            bannerPosition = position;
            Log("banner position " + position);
        }

        public void SetBannerVisibility(bool show)
        {
            bannerVisible = show;
            if (bannerLoaded) UpdateBannerShown();
            else Log("banner visibility " + (show ? "on" : "off") + " (not loaded)");
        }

        public void UpdateOrientation(int orientation)
        {
            Log("orientation " + orientation + (orientation == 2 ? " (landscape)" : " (portrait)"));
        }

        public bool IsBannerLoaded() { return bannerLoaded; }

        void UpdateBannerShown()
        {
            bool show = bannerLoaded && bannerVisible;
            bool changed = show ? bannerShown.Add(this) : bannerShown.Remove(this);
            if (changed) Log(show ? "banner shown at " + bannerPosition : "banner hidden");
        }

        // Interstitial

        public void LoadInterstitial()
        {
            if (interstitialLoading || interstitialLoaded) return;
            interstitialLoading = true;
            Log("interstitial loading");
            Later(StandInClock.LoadSeconds, () =>
            {
                interstitialLoading = false;
                interstitialLoaded = true;
                Log("interstitial loaded");
                interstitial.Loaded(this);
            });
        }

        public bool IsInterstitialLoaded(int placement) { return interstitialLoaded; }

        public bool ShowInterstitial(int placement)
        {
            return StartInterstitial(placement, null);
        }

        public IEnumerator ShowInterstitialCo(int placement, Action<bool> callback)
        {
            bool done = false;
            if (StartInterstitial(placement, () => done = true))
            {
                while (!done) yield return null;
                callback?.Invoke(true);
            }
            else callback?.Invoke(false);
        }

        bool StartInterstitial(int placement, Action onDismissed)
        {
            if (!interstitialLoaded)
            {
                Log("interstitial " + placement + " not loaded, nothing shown");
                return false;
            }
            interstitialLoaded = false;
            Later(0, () =>
            {
                Log("interstitial " + placement + " shown");
                interstitial.Shown(this);
            });
            Later(StandInClock.ShowSeconds, () =>
            {
                Log("interstitial " + placement + " dismissed");
                interstitial.Dismissed(this);
                onDismissed?.Invoke();
            });
            return true;
        }

        // Reward video

        public void LoadRewardVideo()
        {
            if (rewardLoading || rewardLoaded) return;
            rewardLoading = true;
            Log("reward video loading");
            Later(StandInClock.LoadSeconds, () =>
            {
                rewardLoading = false;
                rewardLoaded = true;
                Log("reward video loaded");
                reward.Loaded(this);
            });
        }

        public bool IsRewardLoaded() { return rewardLoaded; }

        public bool ShowRewardAd()
        {
            return StartReward(null);
        }

        public IEnumerator ShowRewardAdCo(Action<bool> callback)
        {
            bool done = false;
            if (StartReward(() => done = true))
            {
                while (!done) yield return null;
                callback?.Invoke(true);
            }
            else callback?.Invoke(false);
        }

        bool StartReward(Action onDismissed)
        {
            if (!rewardLoaded)
            {
                Log("reward video not loaded, nothing shown");
                return false;
            }
            rewardLoaded = false;
            Later(0, () =>
            {
                Log("reward video shown");
                reward.Shown(this);
            });
            Later(StandInClock.ShowSeconds, () =>
            {
                Log("reward video finished with reward");
                reward.Rewarded(this);
                Log("reward video dismissed");
                reward.Dismissed(this);
                onDismissed?.Invoke();
            });
            return true;
        }

        // Teardown

        public void CleanUp()
        {
            generation++;
            bannerShown.Remove(this);
            bannerLoading = bannerLoaded = bannerVisible = false;
            interstitialLoading = interstitialLoaded = false;
            rewardLoading = rewardLoaded = false;
            Log("client cleaned up");
        }

        // Runs action after seconds of engine time, unless CleanUp came first.
        void Later(float seconds, Action action)
        {
            int gen = generation;
            StandInClock.After(seconds, () =>
            {
                if (gen == generation) action();
            });
        }

        static void Log(string text)
        {
            Debug.Log("[ads stand-in] ConfigUtility " + text);
        }
    }
}
