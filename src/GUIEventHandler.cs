/*
 * Acts as a central relay for UI, rating and advertising events. Each public method raises its
 * matching Action field only when something is subscribed, so a caller can fire an event without
 * knowing its listeners. Awake registers this component as the shared SingleInstance, which has to
 * happen before other objects read that instance in their Start to subscribe. Listeners attach
 * with += on the public fields; because the fields are plain delegates, any caller can also assign
 * or invoke them directly.
 */
using UnityEngine;

public class GUIEventHandler : SingleInstance<GUIEventHandler> {
    public System.Action onFinishSeriesAtChapterSelectPage;
    public System.Action onEnterPlayGameView;
    public System.Action onExitPlayGameView;
    public System.Action onFeedbackCompleted;
    public System.Action onRewardVideoCompleted;
    public System.Action onRewardVideoInterrupted;
    
    public System.Action onInterstitialCompleted;
    public System.Action onRateViewDisplay;
    public System.Action onRateCompleted;
    public System.Action onBannerADAboutToShow;

    public System.Action onUserBuyRemoveAd;

    public System.Action testOnAdHeightChange;

    void Awake(){
        SingleInstance<GUIEventHandler>.Instance = this;
    }

    /// <summary>
    /// The null check skips raising when no listener is attached, because invoking a null delegate
    /// would throw a NullReferenceException.
    /// </summary>
    public void FinishSeriesAtChapterSelectPage(){
        if(onFinishSeriesAtChapterSelectPage != null){
            onFinishSeriesAtChapterSelectPage();
        }
    }

 
    public void EnterPlayGameView(){
        if(onEnterPlayGameView != null){
            onEnterPlayGameView();
        }
    }

    public void ExitPlayGameView(){
        if(onExitPlayGameView != null){
            onExitPlayGameView();
        }
    }

    public void FeedbackCompleted(){
        if(onFeedbackCompleted != null){
            onFeedbackCompleted();
        }
    }

    public void RewardVideoCompleted(){
        if(onRewardVideoCompleted != null){
            onRewardVideoCompleted();
        }
    }

    public void RewardVideoInterrupted(){
        if(onRewardVideoInterrupted != null){
            onRewardVideoInterrupted();
        }
    }

    public void InterstitialCompleted(){
        if(onInterstitialCompleted != null){
            onInterstitialCompleted();
        }
    }

    public void DisplayRateView(){
        if(onRateViewDisplay != null){
            onRateViewDisplay();
        }
    }

    public void RateCompleted(){
        if(onRateCompleted != null){
            onRateCompleted();
        }
    }

    public void BannerADAboutToShow(){
        if(onBannerADAboutToShow != null){
            onBannerADAboutToShow();
        }
    }

    public void UserBuyRemoveAd(){
        if(onUserBuyRemoveAd != null){
            onUserBuyRemoveAd();
        }
    }

    /// <summary>
    /// Re-raises testOnAdHeightChange; PlayGameView subscribes to it to rerun its banner layout.
    /// </summary>
    public void TestAdHeightChange(){
        if(testOnAdHeightChange != null){
            testOnAdHeightChange();
        }
    }
}
