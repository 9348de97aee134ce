/*
 * Declares the event contracts for interstitial, rewarded-video and banner ad listeners, plus
 * enums for banner placement and size. Every event carries plain EventArgs, so a subscriber learns
 * which stage happened but receives no payload.
 */
using System;
using ConfigUtility;
using UnityEngine;
using UnityEngine.UI;

namespace ConfigUtility
{
    public interface IInterstitialAdListener
    {
        event EventHandler<EventArgs> OnSuccess;
        event EventHandler<EventArgs> OnFailure;
        event EventHandler<EventArgs> OnShow;
        event EventHandler<EventArgs> OnClick;
        event EventHandler<EventArgs> OnDismiss;
    }

    public interface IRewardVideoAdListener
    {
        event EventHandler<EventArgs> OnSuccess;
        event EventHandler<EventArgs> OnFailure;
        event EventHandler<EventArgs> OnShow;
        /// <summary>
        /// Only the rewarded-video contract has a reward event, and it is kept separate from
        /// OnDismiss.
        /// </summary>
        event EventHandler<EventArgs> OnFinishWithReward;
        event EventHandler<EventArgs> OnClick;
        event EventHandler<EventArgs> OnDismiss;
    }

    public interface IBannerAdListener
    {
        event EventHandler<EventArgs> OnSuccess;
        event EventHandler<EventArgs> OnFailure;
        event EventHandler<EventArgs> OnClick;
    }


    public enum BannerPosition
    {
        Top = 1,
        Bottom = 2
    }
    public enum BannerSize
    {
        Banner_Smart  =1,
        Banner_Height_50 = 2,
        Banner_Height_90 =3
    }

}
