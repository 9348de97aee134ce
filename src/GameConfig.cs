/*
 * Loads the game's tuning values (coin amounts, the brilliance table, review levels, daily
 * rewards, ad pacing, notifications and special-offer rules) from JSON. It prefers a copy
 * downloaded into persistent storage and falls back to a bundled resource.
 * TryFetchConfigFileWithInit runs TryFetchConfigFileOnline with Init as its callback. Two paths
 * race: the downloadCor coroutine and a StarTimeOutCountdown timer scheduled with Invoke, sharing
 * downloadComplete, downloadCoroutine and callbaclAfterTimeOut, and whichever path finishes first
 * cancels the other and runs the callback. Init then parses getJsonString, fills the public
 * fields, sets Ready, raises onInitCompleted and deletes the downloaded file. Awake also starts a
 * separate one-time fetch of a country code into PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;

public class GameConfig : SingleInstance<GameConfig>
{
	/// <summary>
	/// Seconds TryFetchConfigFileOnline waits before StarTimeOutCountdown abandons the download.
	/// </summary>
	private float timeout = 3f; // seconds

    [SerializeField]
    private string configUrl = "http://203.0.113.10/WordServer/ws_config2.json";

    [SerializeField]
    private string countryCodeUrl = "http://ip-api.com/json";

    public Action<float> downloadProgress;
    /// <summary>
    /// Raised both by downloadCor on a response not judged successful and by StarTimeOutCountdown
    /// on timeout, so a subscriber cannot tell the two causes apart.
    /// </summary>
    public Action downloadFailed;
    public Action downloadCompleted;
    public Action onInitCompleted;

    /// <summary>
    /// Init appends to this list instead of rebuilding it, unlike the array fields below, which it
    /// replaces with new arrays.
    /// </summary>
    public List<int> ReviewLevels = new List<int>();

    /// <summary>
    /// Becomes true only at the end of Init, after every field below has been filled.
    /// </summary>
    public bool Ready =  false;
    public float InitCoins;
    public float HintRequiredCoins;
    public float BonusWordRewardCoins;
    public float StarWordLetterRewardCoins;
    public float VideoRewardCoins;
    public float ChapterRewardCoins;


    public int[] BrillianceNumbers;
    public DailyRewardItem[] DailyReward;
    public FullAdsConfig FullAds;
    public BannerAdsConfig BannerAds;
    public NotificationItem[] Notifications;
    
    public SpecialOfferInLaunchConfig[] PopupInLaunch;
    public SpecialOfferInGameConfig PopupInGame;

    /// <summary>
    /// The singleton must be set here, before any Start method elsewhere reads
    /// SingleInstance&lt;GameConfig&gt;.Instance.
    /// </summary>
    void Awake()
    {
        SingleInstance<GameConfig>.Instance = this;
		TryDownloadCountryCode();
    }


    /// <summary>
    /// Deletes the downloaded copy when the component is disabled, so the next run finds no online
    /// file and downloads again.
    /// </summary>
    void OnDisable()
    {
        if(isOnlineFileExist)
            File.Delete(onlineFilePath);
    }

    /// <summary>
    /// Callbacks for the timeout path; each TryFetchConfigFileOnline call that passes a callback
    /// adds another subscriber with +=.
    /// </summary>
    Action callbaclAfterTimeOut;

    Coroutine downloadCoroutine;
    /// <summary>
    /// Set once the request returns; StarTimeOutCountdown checks it so that a timer firing after a
    /// finished download does nothing.
    /// </summary>
    bool downloadComplete = false;

    public void RemoveOnlineFile()
    {
        if (isOnlineFileExist)
            File.Delete(onlineFilePath);
    }

    public void TryFetchConfigFileWithInit()
    {
        TryFetchConfigFileOnline(Init);
    }

    /// <summary>
    /// Each missing array key leaves its field as an empty array of that type; the special_offer
    /// node is read for both popup configs, so both come from the same object.
    /// </summary>
    private void Init()
    {
        JSONNode config = JSON.Parse(getJsonString());

        this.InitCoins = config["init_coins"].AsFloat;
        this.HintRequiredCoins = config["hint_coins"].AsFloat;
        this.BonusWordRewardCoins = config["bonus_coins"].AsFloat;
        this.StarWordLetterRewardCoins = config["star_coins"].AsFloat;
        this.VideoRewardCoins = config["video_reward_coins"].AsFloat;
        this.ChapterRewardCoins = config["chapter_reward_coins"].AsFloat;

        // GameData.PlayingGameCombos indexes this table by combo count minus one, clamped to the
        // last entry.
        JSONArray brillianceNumber = config["brilliance_number"].AsArray;

        this.BrillianceNumbers = new int[brillianceNumber.Count];
        for (int i = 0; i < brillianceNumber.Count; i++)
        {
            BrillianceNumbers[i] = brillianceNumber[i].AsInt;
        }

        JSONArray reviewLevels = config["review_level"].AsArray;
        for (int i = 0; i < reviewLevels.Count; i++)
        {
            ReviewLevels.Add(reviewLevels[i].AsInt);
        }

        JSONArray dailyReward = config["daily_reward"].AsArray;
        this.DailyReward = new DailyRewardItem[dailyReward.Count];
        for (int i = 0; i < dailyReward.Count; i++)
        {
            DailyRewardItem item = new DailyRewardItem();
            item.type = (string)dailyReward[i]["type"];
            item.count = dailyReward[i]["count"].AsInt;
            item.prob = dailyReward[i]["prob"].AsFloat;

            DailyReward[i] = item;
        }

        

        

        JSONNode fullAds = config["full_ads"];
        this.FullAds = new FullAdsConfig();
        FullAds.afterLevel = fullAds["after_level"].AsInt;
        FullAds.timeRestrict = fullAds["time_restrict"].AsInt;
        FullAds.everyLevel = fullAds["every_level"].AsInt;

        JSONNode bannerAds = config["banner_ads"];
        this.BannerAds = new BannerAdsConfig();
        BannerAds.afterLevel = bannerAds["after_level"].AsInt;

        JSONArray notification = config["notification"].AsArray;
        this.Notifications = new NotificationItem[notification.Count];
        for(int i = 0; i < notification.Count; i ++)
        {
            NotificationItem noti = new NotificationItem();
            noti.AfterDay = notification[i]["after_day"].AsInt;
            noti.Content = (string)notification[i]["content"];

            Notifications[i] = noti;
        }

        JSONNode specialOffer = config["special_offer"];
        
        JSONArray specialOfferInLaunch = specialOffer["popup_in_launch"].AsArray;
        this.PopupInLaunch = new SpecialOfferInLaunchConfig[specialOfferInLaunch.Count];
        for(int i = 0; i < specialOfferInLaunch.Count; i ++)
        {
            var node = specialOfferInLaunch[i];
            SpecialOfferInLaunchConfig config1 = new SpecialOfferInLaunchConfig();

            // Both inner arrays are sized from the node's Count and then read element by element,
            // so the JSON order is kept.
            config1.days = new int[node["days"].Count];
            for (int j = 0; j < config1.days.Length; j ++)
            {
                config1.days[j] = node["days"][j].AsInt;
            }

            config1.timespan = new int[node["timespan"].Count];
            for (int k = 0; k < config1.timespan.Length; k ++)
            {
                config1.timespan[k] = node["timespan"][k].AsInt;
            }
            config1.prob = node["prob"].AsFloat;


            PopupInLaunch[i] = config1;

        }

        
        JSONNode specialOfferInGame = specialOffer["popup_in_game"];

        this.PopupInGame = new SpecialOfferInGameConfig();
        PopupInGame.CoinsLessThan = specialOfferInGame["coins_less_than"].AsInt;
        JSONArray last = specialOfferInGame["last_x_levels"].AsArray;

        PopupInGame.LastXLevels = new int[last.Count];
        for (int i = 0; i < last.Count; i ++)
        {
            PopupInGame.LastXLevels[i] = last[i].AsInt;
        }

        // Ready is set, then listeners are told, then the online file is removed; a later Init
        // without a fresh download reads the bundled resource.
        Ready = true;

        if (onInitCompleted != null)
            onInitCompleted();

        RemoveOnlineFile();
    }

    /// <summary>
    /// After the request returns, the response is written to the online file on success, one of the
    /// two events is raised, and after 0.1 s the callback runs on either outcome.
    /// </summary>
    IEnumerator downloadCor(Action callback = null)
    {
        WWW hs_get = new WWW(configUrl);

        yield return hs_get; // Wait until the download is done
        downloadComplete = true;

        // Cancels the pending timeout so it cannot also raise downloadFailed and run
        // callbaclAfterTimeOut.
        CancelInvoke("StarTimeOutCountdown");

        // Success is judged only by the STATUS header text being exactly "HTTP/1.1 200 OK"; any
        // other status line counts as failure.
        if (hs_get.responseHeaders != null && hs_get.responseHeaders.Count > 0 && hs_get.responseHeaders["STATUS"] == "HTTP/1.1 200 OK")
        {
            byte[] results = hs_get.bytes;

            // Same path that onlineFilePath builds, which getJsonString and isOnlineFileExist
            // read.
            FileInfo info = new FileInfo(Application.persistentDataPath + "/ws_config_online.json");
            
            FileStream os = info.Create();
            os.Write(results, 0, results.Length);
            os.Close();
            os.Dispose();
            
            if (downloadCompleted != null)
                downloadCompleted();
        }
        else
        {
            if (downloadFailed != null)
                downloadFailed();
        }

        yield return new WaitForSeconds(0.1f);

        // On failure the callback still runs; with no online file, Init then falls back to the
        // bundled resource.
        if (callback != null)
            callback();

    }


    string onlineFilePath
    {
        get
        {
            string file = Application.persistentDataPath + "/ws_config_online.json";

            return file;
        }
    }

    public bool isOnlineFileExist
    {
        get
        {
            return File.Exists(onlineFilePath);
        }
    }

    /// <summary>
    /// Timeout path: if the download has not finished, it stops the coroutine, so that path's
    /// callback never runs, then raises downloadFailed and runs the queued callbacks.
    /// </summary>
    void StarTimeOutCountdown()
    {
        if (downloadComplete)
            return;

        if (downloadCoroutine != null)
            StopCoroutine(downloadCoroutine);

        if (downloadFailed != null)
            downloadFailed();

        if (callbaclAfterTimeOut != null)
            callbaclAfterTimeOut();
    }

    /// <summary>
    /// An existing online file skips the download and runs the callback at once. Otherwise the
    /// callback is queued for the timeout, the timer is scheduled, and then the coroutine starts.
    /// </summary>
    public void TryFetchConfigFileOnline(Action callback = null)
    {
        if (isOnlineFileExist)
        {
            if (callback != null)
                callback();
            return;
        }

        if (callback != null)
            callbaclAfterTimeOut += callback;

        Invoke("StarTimeOutCountdown", timeout);

        downloadCoroutine = StartCoroutine(downloadCor(callback));
    }

    /// <summary>
    /// The downloaded file wins when present; otherwise the TextAsset at Resources path
    /// "Data/ws_config" is used.
    /// </summary>
    string getJsonString()
    {
        if(isOnlineFileExist)
		    return File.ReadAllText(onlineFilePath);
        else
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/ws_config");
            return textAsset.text;
        }

    }

    /// <summary>
    /// Skipped once a code is stored, so a successful fetch happens once per install.
    /// </summary>
    public void TryDownloadCountryCode()
    {
        if (!PlayerPrefs.HasKey("countryCode"))
            StartCoroutine(loadCountryCode());
    }

    IEnumerator loadCountryCode ()
	{
		WWW hs_get = new WWW (countryCodeUrl);
		
		yield return hs_get; // Wait until the download is done
		
		// Only a successful response stores the code; on failure no key is written and the next
		// Awake tries again.
		if (hs_get.responseHeaders!= null && hs_get.responseHeaders.Count> 0 && hs_get.responseHeaders ["STATUS"] == "HTTP/1.1 200 OK") {
			JSONNode node = JSON.Parse(hs_get.text);
            JSONNode countryCode = node["countryCode"];
            PlayerPrefs.SetString("countryCode",(string)countryCode);
		}
		
	}
}
