	using UnityEngine;
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds;

public class AdManager : SingleInstance<AdManager> {
	#region Interstitial
	private InterstitialAd interstitial;
	private int MaxFetchCount = 32;
	
	private string BannerID = "YOUR_BANNER_AD_UNIT_ID";
	
	private string InterstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	
	private string RewardVideoID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
	
	#endregion

	public Action onInterstitialAdFinish;
	public Action onRewardVideoFinish;
	public Action onRewardVideoLoadedAction;
	public Action onRewardVideoOpening;

	private RewardBasedVideoAd rewardBasedVideo;
	private BannerView bannerView;

	public float UIBannerAdHeight
	{
		get {
			float result = bannerViewHeight * (Screen.dpi / 160);
			return Mathf.Max(result,150); // minize banner height,at least as iPhone 4
		}
		set {
			PlayerPrefs.SetInt("adBannerHeight",(int)value);
		}
	}
	
	//0 at 300*50; 1 at 728 * 90
	private int bannerViewHeight 
	{
		get{
			float dpiScale = Screen.dpi / 160;
			int screenWidth = (int)(Screen.width / dpiScale);
			return screenWidth <= 800 ? 50 : 90;
		}
	}
	
	public void Init()
	{
	}
		
	public ADManager CallaniaADManager;

	void Awake()
	{
		SingleInstance<AdManager>.Instance = this;
		if (CallaniaADManager != null)
		{
			SetupCallaniaInterstitalEvent();
			SetupCallaniaRewardVideoEvent();
		}	
		else
		{
			InitializeAdmob();
			RequireInterstitial();
			InitRewardVideoAD ();
		}
	}

	private void InitializeAdmob()
	{
		string myAppID = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize(myAppID);
	}
	

	void RequestBanner()
	{
		if (SingleInstance<AdController>.Instance.DontShowADEveryAgain)
			return;
		
		string adUnitId = BannerID;
		#if UNITY_EDITOR
		int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
		AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
		bannerView = new BannerView(adUnitId, adSize, AdPosition.Bottom);	
		#elif UNITY_ANDROID
		int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
		AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
		bannerView = new BannerView (adUnitId, adSize,AdPosition.Bottom);
		#elif UNITY_IPHONE
		int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
		AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
		bannerView = new BannerView (adUnitId,adSize,AdPosition.Bottom);
		#else
		int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
		AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
		bannerView = new BannerView(adUnitId, adSize, AdPosition.Bottom);	
		#endif

		AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		bannerView.OnAdLoaded+=(object sender, EventArgs e)=>{
			Debug.LogError("banner loaded success!");
		};
		
		bannerView.OnAdFailedToLoad+=(object sender, AdFailedToLoadEventArgs e)=>{
			Debug.LogError("banner loaded failed!"+e.Message);
		};
		
		bannerView.LoadAd(request);
	}

	void updateBanner ()
	{
		if (SingleInstance<AdController>.Instance.DontShowADEveryAgain)
		{
			CancelInvoke("updateBanner");
			bannerView.Destroy(); 
			return;
		}

		if (bannerView == null) {
			Debug.LogError ("bannerView is null,initiating...");
			string adUnitId = BannerID;
			#if UNITY_EDITOR
			int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
			AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
			bannerView = new BannerView(adUnitId, adSize, AdPosition.Bottom);	
			#elif UNITY_ANDROID
			int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
			AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
			bannerView = new BannerView (adUnitId, adSize,AdPosition.Bottom);
			#elif UNITY_IPHONE
			int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
			AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
			bannerView = new BannerView (adUnitId,adSize,AdPosition.Bottom);
			#else
			int screenWidth = (int)(Screen.width / (Screen.dpi / 160));
			AdSize adSize = new AdSize (screenWidth, bannerViewHeight);
			bannerView = new BannerView(adUnitId, adSize, AdPosition.Bottom);	
			#endif
		}
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}
	
	public void TryDisplayBannerAd ()
	{
		if (SingleInstance<AdController>.Instance.DontShowADEveryAgain)
			return;
		
		if (CallaniaADManager != null)
		{
			CallaniaADManager.showBanner();
		}
		else
		{
			RequestBanner ();
			InvokeRepeating("updateBanner",10,10);
		}		
	}

	public void RemoveBannerAd ()
	{
		if (CallaniaADManager != null)
		{
			CallaniaADManager.SetBannerVisibility(false);
		}
		CancelInvoke("updateBanner");
		if (bannerView != null) {
			bannerView.Destroy ();
			bannerView = null;
		}
	}

	void RequireInterstitial()
	{
		#if UNITY_EDITOR
		// Initialize an InterstitialAd.
		string adUnitId = InterstitialID;
		if (interstitial != null)
			interstitial.Destroy();

		interstitial = new InterstitialAd(adUnitId);
	
		interstitial.OnAdClosed +=HandleOnInterstitialAdClosed;
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
		#elif UNITY_ANDROID	
		string adUnitId = InterstitialID;
		if (interstitial != null)
			interstitial.Destroy();
		
		interstitial = new InterstitialAd(adUnitId);
		
		interstitial.OnAdClosed +=HandleOnInterstitialAdClosed;
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		interstitial.LoadAd(request);
		#elif UNITY_IPHONE
		string adUnitId = InterstitialID;
		if (interstitial != null)
			interstitial.Destroy();
		
		interstitial = new InterstitialAd(adUnitId);
		
		interstitial.OnAdClosed +=HandleOnInterstitialAdClosed;
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		interstitial.LoadAd(request);
		#endif
		
	}

	private void SetupCallaniaInterstitalEvent()
	{
		CallaniaADManager.OnAdClosed+=HandleOnInterstitialAdClosed;
	}

	public void HandleOnInterstitialAdClosed(object sender,EventArgs args)
	{
		if (CallaniaADManager != null)
		{
			Invoke("DoOnInterstitialAdFinish",1);
		}else{
			Invoke("DoOnInterstitialAdFinish",1);
			Invoke("RequireInterstitial",5);
		}		
	}

	void DoOnInterstitialAdFinish()
	{
		SingleInstance<GUIEventHandler>.Instance.InterstitialCompleted ();
		if (onInterstitialAdFinish!=null)
		{
			onInterstitialAdFinish();
			onInterstitialAdFinish = null;
		}
	}

	#region interface
	public void showInterstitialAd()
	{
		if (CallaniaADManager != null)
		{
			if (CallaniaADManager.interstitialLoaded())
			{
				CallaniaADManager.showInterstitialAd();
				SingleInstance<FlurryManager>.Instance.ReportFullAdsShow();
			}				
		}
		else
		{
			if (interstitial.IsLoaded()) {
				SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;
				interstitial.Show();
				SingleInstance<FlurryManager>.Instance.ReportFullAdsShow();
			}
		}
			
	}

	public bool isInterstitialADReady {
		get {
			if (isPaidUser)
				return false;
			if (CallaniaADManager != null)
			{
				return CallaniaADManager.interstitialLoaded();
			}else{
				if (interstitial == null)
					return false;
								
				if (Application.platform != RuntimePlatform.Android)
					return false;

				return interstitial.IsLoaded ();
			}		
		}
	}

	private bool isPaidUser
	{
		get {
			return SingleInstance<GameData>.Instance.IAPCount > 0;
		}
	}

	#endregion
	#region
	private int curFetch = 0;

	private void InitRewardVideoAD()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpening;
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoReward;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		// request first time
		RequestRewardedVideo ();
	}

	private void SetupCallaniaRewardVideoEvent()
	{
		CallaniaADManager.OnRewardAdClosed += HandleRewardBasedVideoClosed;
		CallaniaADManager.OnRewardAdLoaded += HandleRewardBasedVideoLoaded;
		CallaniaADManager.OnRewardAdRewarded += HandleRewardBasedVideoReward;
	}
	
	private void RequestRewardedVideo()
	{
		string adUnitId = RewardVideoID;
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, adUnitId);
	}

	// retry the request when loading failed
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		if (CallaniaADManager == null)
		{
			if (curFetch < MaxFetchCount)
				RequestRewardedVideo ();
			curFetch++;
		}
		didWatchRewardVideo = false;
	}

	public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
	{
		didWatchRewardVideo = false;
		curFetch = 0;
		if (onRewardVideoLoadedAction != null)
		{
			onRewardVideoLoadedAction();
		}
	}

	void HandleRewardBasedVideoOpening(object sender, EventArgs args)
	{
		if (onRewardVideoOpening != null)
		{
			onRewardVideoOpening();
		}
	}

	// request the next video when the reward video is closed
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		if (onRewardVideoFinish!=null)
		{
			onRewardVideoFinish();
		}
		
		if (CallaniaADManager == null)
		{
			Invoke("RequestRewardedVideo",3);
		}

		if (didWatchRewardVideo)
		{
			SingleInstance<FlurryManager>.Instance.Invoke("ReportRewardAdsDone",1);
			SingleInstance<GUIEventHandler>.Instance.Invoke("RewardVideoCompleted",1);
		}else{
			SingleInstance<GUIEventHandler>.Instance.Invoke("RewardVideoInterrupted",1);
		}
	}

	public void HandleRewardBasedVideoReward (object sender, EventArgs args)
	{
		didWatchRewardVideo = true;
	}

	bool didWatchRewardVideo = false;
	
	public bool isRewardADReady
	{
		get {
			if (CallaniaADManager != null)
			{
				return CallaniaADManager.rewardVideoLoaded();
			}
			else
			{
				if (rewardBasedVideo == null)
					return false;
				
				if (Application.platform != RuntimePlatform.Android)
					return false;
				
				return rewardBasedVideo.IsLoaded ();
			}
		}
	}

	public void showRewardAd()
	{
		if (CallaniaADManager != null)
		{
			if(CallaniaADManager.rewardVideoLoaded())
			{
				CallaniaADManager.showRewardAd();
			}
		}
		else
		{
			if (rewardBasedVideo.IsLoaded ()) {
				SingleInstance<ApplicationController>.Instance.applicationPauseByAd = true;
				rewardBasedVideo.Show ();
				SingleInstance<FlurryManager>.Instance.ReportRewardAdsShow();
			}
		}	
	}
	#endregion


}
