/*
 * Decides when banner, interstitial and reward ads may be shown, and passes the actual display
 * calls to AdManager. The remove-ads flag, the last interstitial time and the last interstitial
 * level are kept in PlayerPrefs, so the limits hold across sessions. The banner is tried three
 * seconds after Start and again each time the unlocked level changes. An interstitial must pass
 * level, spacing and time gates before it is shown.
 */
using System;
using UnityEngine;

public class AdController : SingleInstance <AdController> {
    public bool DontShowADEveryAgain {
        get {
            return PlayerPrefs.GetInt("DontShowADEveryAgain", 0) == 1;
        }
        // Only true is acted on: it stores 1, tells GUIEventHandler and removes the banner.
        // Assigning false changes nothing stored.
        set {
            if (value == true) {
                PlayerPrefs.SetInt("DontShowADEveryAgain", 1); 
                SingleInstance <GUIEventHandler>.Instance.UserBuyRemoveAd();
                SingleInstance <AdManager>.Instance.RemoveBannerAd();
            }
        }
    }

    private bool didShowBannerAd = false;

    private const string lastShowInterstitalTimeKey = "last_Show_Interstital_Time_Key";
    private const string lastShowInterstitalLevelKey = "last_Show_Interstital_level_Key";

    void Awake() {
        SingleInstance <AdController>.Instance = this;
    }



    /// <summary>
    /// Subscribing to unlock changes lets the banner appear as soon as the player unlocks past the
    /// configured level, not only at startup.
    /// </summary>
    void Start() {
        Invoke( "TryShowBannerAd", 3.0f);

        SingleInstance<GameData>.Instance.onUnlockLevelChange += TryShowBannerAd;
    }

    public bool ShouldShowBannerAD {
        get {
            if (DontShowADEveryAgain) {
                return false;
            }
            // The comparison is strictly greater: with afterLevel 3 the banner starts at unlock
            // level 4.
            return SingleInstance <GameData>.Instance.UnlockLevel > SingleInstance <GameConfig>.Instance.BannerAds.afterLevel;
        }
    }

    public void TryShowBannerAd() {
        if (ShouldShowBannerAD) {
            // didShowBannerAd is not persisted, so the banner is requested at most once per
            // instance lifetime.
            if (didShowBannerAd) {
                return;
            }
            didShowBannerAd = true;
            SingleInstance <GUIEventHandler>.Instance.BannerADAboutToShow();
            SingleInstance<AdManager>.Instance.TryDisplayBannerAd();
        }
    }



    DateTime lastShowInterstitalTime {
        get {
            return GUI.DevPackage.GUIPlayerPrefs.GetDate(lastShowInterstitalTimeKey, DateTime.Now);
        }
        set {
            GUI.DevPackage.GUIPlayerPrefs.SetDate(lastShowInterstitalTimeKey, value);
        }
    }
    int lastShowInterstitalLevel {
         get {
            return PlayerPrefs.GetInt(lastShowInterstitalLevelKey, 1);
        }
        set {
            PlayerPrefs.SetInt(lastShowInterstitalLevelKey, value);
        }
    }
    public bool ShouldShowInterstitalAD {
        get {
            if (DontShowADEveryAgain) {
                return false;
            }
            if (SingleInstance <GameData>.Instance.UnlockLevel < SingleInstance <GameConfig>.Instance.FullAds.afterLevel) {
                return false;
            }
            
            // This counts levels since the last interstitial. For example, with everyLevel 3 and
            // the last ad shown at level 5, order 7 gives 2 and is refused, while order 8 passes.
            if (SingleInstance <GameData>.Instance.LastPlayingLevelOrder  - lastShowInterstitalLevel < SingleInstance <GameConfig>.Instance.FullAds.everyLevel) {
                return false;
            }

            // With no stored time the time gate is skipped. Otherwise at least timeRestrict
            // seconds must have passed since the last interstitial.
            if (PlayerPrefs.HasKey(lastShowInterstitalTimeKey)) {
                if ((DateTime.Now - lastShowInterstitalTime).TotalSeconds < SingleInstance<GameConfig>.Instance.FullAds.timeRestrict) {
                    return false;
                }
            } else {
                return true;
            }
            
           
            return true;
        }
    }

    public void TryShowInterstitalAD() {
        if (!ShouldShowInterstitalAD) {
            return;
        }
        // Time and level are recorded only when an ad is ready. A call while none is loaded leaves
        // the gates as they were, so the next call retries.
        if ( SingleInstance<AdManager>.Instance.isInterstitialADReady  ) {
            lastShowInterstitalTime = DateTime.Now;
            lastShowInterstitalLevel = SingleInstance <GameData>.Instance.LastPlayingLevelOrder;
            SingleInstance<AdManager>.Instance.showInterstitialAd();
        }
    }

    public bool rewardVideoReady {
        get { 
            return SingleInstance<AdManager>.Instance.isRewardADReady;
        }
    }

    public void TryShowRewardVideo() {
        if (rewardVideoReady) {
            SingleInstance<AdManager>.Instance.showRewardAd();
            
        }
    }



}
