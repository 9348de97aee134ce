/*
 * Platform-neutral client contracts for the Google Mobile Ads plugin: a loader for custom native
 * template ads, a banner view and a loaded custom native template. Callers pass an AdRequest to
 * LoadAd and learn the outcome through events. A load failure arrives as AdFailedToLoadEventArgs.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }

    public interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// This overload anchors the banner to a preset AdPosition. The next overload places it at
        /// explicit x and y coordinates instead.
        /// </summary>
        void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize,
                              GoogleMobileAds.Api.AdPosition position);

        void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize, int x,
                              int y);

        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Image assets come back as raw bytes keyed by asset name. Valid names come from
        /// GetAvailableAssetNames.
        /// </summary>
        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        /// <summary>
        /// For native templates, clicks and impressions are reported explicitly through these
        /// calls.
        /// </summary>
        void PerformClick(string assetName);

        void RecordImpression();
    }
}
