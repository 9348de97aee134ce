/*
 * Wraps a ConfigUtilityClient for a Unity scene. Awake creates and initializes the client, starts
 * loading an interstitial and a reward video, and subscribes to the client's listener events.
 * Those client callbacks are re-raised unchanged as this component's own C# events, so other
 * scripts subscribe here rather than to the client. The other public methods forward to the same
 * client to show, hide, query and reload ads, and the banner's orientation is reported right after
 * it is shown. OnDestroy releases the client through CleanUp.
 */
using System;
using System.Collections;
using ConfigUtility;
using UnityEngine;

public class ADManager : MonoBehaviour
{
    #region Member Variables

    // Ad client:
    public ConfigUtility.IConfigUtilityClient configclient;

    #endregion
    #region Unity Methods

    private void Awake()
    {
        // initialize AD client:
        configclient = new ConfigUtilityClient();
        // initialize runs before either load call, and both loads follow it inside Awake, so ads
        // start loading as soon as the component wakes.
        configclient.initialize();
        loadInterstitial();
        loadRewardVideo();
    }

    public void showBanner()
    {
        // show banner AD by client:
        configclient.ShowBanner(0, BannerPosition.Bottom);
        onOrientationChange();
    }

    public void forceUpdateBannerPos()
    {
        configclient.ForceUpdateBannerPosition(BannerPosition.Bottom);
    }

    private void loadInterstitial()
    {
        // load interstitial AD:
        configclient.LoadInterstitial();
        // initialize events for interstitial AD:
        configclient.interadListener.OnDismiss += InterstitialAdOnClosed;
    }

    private void loadRewardVideo()
    {
        // All four handlers are attached before LoadRewardVideo starts, so callbacks raised by
        // this first load already reach the relay methods below.
        configclient.rewardListener.OnFinishWithReward += RewardAdOnFinishWithRewarded;
        configclient.rewardListener.OnDismiss += RewardAdOnClosed;
        configclient.rewardListener.OnSuccess += RewardAdOnLoad;
        configclient.rewardListener.OnFailure += RewardAdOnFailToload;
        configclient.LoadRewardVideo();
    }

    public event EventHandler<EventArgs> OnAdClosed;

    public event EventHandler<EventArgs> OnRewardAdLoaded;

    public event EventHandler<EventArgs> OnRewardAdClosed;

    public event EventHandler<EventArgs> OnRewardAdRewarded;

    public event EventHandler<EventArgs> OnRewardAdFailedToLoad;

    public void InterstitialAdOnClosed(object sender, EventArgs e)
    {
        // Copying the event to a local first means the null check and the call use the same
        // delegate; with no subscribers the client's callback is simply dropped.
        EventHandler<EventArgs> handler = OnAdClosed;

        if (handler != null)
            handler(sender, e);
    }

    public void RewardAdOnClosed(object sender, EventArgs e)
    {
        EventHandler<EventArgs> handler = OnRewardAdClosed;

        if (handler != null)
            handler(sender, e);
    }

    public void RewardAdOnFinishWithRewarded(object sender, EventArgs e)
    {
        EventHandler<EventArgs> handler = OnRewardAdRewarded;

        if (handler != null)
            handler(sender, e);
    }

    public void RewardAdOnLoad(object sender, EventArgs e)
    {
        EventHandler<EventArgs> handler = OnRewardAdLoaded;

        if (handler != null)
            handler(sender, e);
    }

    public void RewardAdOnFailToload(object sender, EventArgs e)
    {
        EventHandler<EventArgs> handler = OnRewardAdFailedToLoad;

        if (handler != null)
            handler(sender, e);
    }

    // AD client methods:
    // show and hide banner
    public void SetBannerVisibility(bool show)
    {
        configclient.SetBannerVisibility(show);
    }

    // show interstitial
    public bool showInterstitialAd()
    {
        return configclient.ShowInterstitial(0);
    }

    public IEnumerator showInterstitialAdCo()
    {
        bool result = false;
        // The lambda stores the outcome the client reports; it is only logged here, since a
        // coroutine returns no value to its caller.
        yield return StartCoroutine(configclient.ShowInterstitialCo(0, value => result = value));
        Debug.Log(string.Format("show inter result {0}", result));
    }

    // show reward video 
    public bool showRewardAd()
    {
        return configclient.ShowRewardAd();
    }

    public IEnumerator showRewardAdCo()
    {
        bool result = false;
        yield return StartCoroutine(configclient.ShowRewardAdCo(value => result = value));
        Debug.Log(string.Format("show reward result {0}", result));
    }

    /// <summary>
    /// Sends the client an orientation code for the current screen; showBanner calls it right after
    /// showing, and being public it can also be called when the device rotates.
    /// </summary>
    public void onOrientationChange()
    {
        // update banner orientation when device orientation changes::
        int currentOrientation = 0;

        // Portrait sends 1 and both landscape orientations send 2. Every other orientation also
        // sends 1.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            currentOrientation = 1;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            currentOrientation = 2;
        }
        else
        {
            currentOrientation = 1;
        }

        configclient.UpdateOrientation(currentOrientation);
    }

    public bool bannedLoaded()
    {
        return configclient.IsBannerLoaded();
    }

    public bool rewardVideoLoaded()
    {
        return configclient.IsRewardLoaded();
    }

    public bool interstitialLoaded()
    {
        return configclient.IsInterstitialLoaded(0);
    }

    /// <summary>
    /// Only starts a new load; the reward listener handlers stay subscribed from Awake, so
    /// callbacks from this load reach the same relay methods without subscribing again.
    /// </summary>
    public void ReloadRewardAd()
    {
        configclient.LoadRewardVideo();
    }
    #endregion
    #region Callback Methods

    /// <summary>
    /// Releases the client when this component is destroyed; the subscriptions made in Awake are
    /// not removed first.
    /// </summary>
    private void OnDestroy()
    {
        configclient.CleanUp();
    }


    #endregion
}
