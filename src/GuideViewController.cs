/*
 * Shows one-time tutorial and promotion pop-ups by loading prefabs from the listed resource paths
 * into the guide canvas through GUIView.PresentPopoverViewFormPath. The event handlers subscribed
 * in Start, plus the public onBonusWordReveal and onFinishSeriesAtChapterSelectPage, check a
 * PlayerPrefs key, store it and then show or schedule the matching Show method. This way each of
 * those guides appears once per saved key. GuideViewPresent and GuideViewDismiss only forward a
 * type string to their listener actions.
 */
using System;
using GUI.View;
using UnityEngine;

public class GuideViewController : SingleInstance<GuideViewController>
{

    private const string useShuffleOrHintGuideViewPath = "GuideView/Prefabs/UseShuffleOrHintGuide";
    private const string rewardVideoViewPath = "GuideView/Prefabs/FreeCoinsRewardVideoPanel";
    private const string firstMeetStarWordViewPath = "GuideView/Prefabs/ChallengeWordFirstFoundGuide";
    private const string firstFoundBonusWordViewPath = "GuideView/Prefabs/BonusWordFirstFoundGuide";
    private const string PlayGuideView_1Path = "GuideView/Prefabs/FirstEnterGame";
    private const string PlayGuideView_2Path = "GuideView/Prefabs/FirstEnterGame_2";
    private const string FirstCompleteOneSeriesViewPath = "GuideView/Prefabs/FirstCompleteOneSeries";
    private const string RemoveAdViewPath = "GuideView/Prefabs/RemoveAdPanel";
    /// <summary>
    /// Cached by ShowRewardVideoPanel so later calls reactivate the same panel instead of loading
    /// the prefab again.
    /// </summary>
    public GameObject rewardVideoPanel;

    public Action<string> onGuideViewPresent;
    public Action<string> onGuideViewDismiss;

    public void GuideViewPresent(string type)
    {
        if (onGuideViewPresent != null)
        {
            onGuideViewPresent(type);
        }
    }

    public void GuideViewDismiss(string type)
    {
        if (onGuideViewDismiss != null)
        {
            onGuideViewDismiss(type);
        }
    }


    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        GUIEventHandler.Instance.onEnterPlayGameView += onEnterPlayGameView;
        GUIEventHandler.Instance.onInterstitialCompleted += onInterstitialCompleted;
        GUIEventHandler.Instance.onFinishSeriesAtChapterSelectPage += onFinishSeriesAtChapterSelectPage;
    }

    public void DestroyGuideView()
    {
        // Destroys only the first child; any further children of this transform stay.
        if (transform.childCount > 0)
        {
            Destroy(transform.GetChild(0).gameObject);
        }
    }

    public void ShowUseShuffleOrHintGuideView()
    {
        GUIView.PresentPopoverViewFormPath(
            "Guide/GuideCanvas",
            useShuffleOrHintGuideViewPath, Vector3.one, Vector3.zero,
            GUIView.presentType.directly, 0.5f, DG.Tweening.Ease.Linear,
            true, false);
        
    }

    public void ShowRewardVideoPanel()
    {
        // The panel is built from its prefab only the first time; after that the cached object is
        // just reactivated.
        if (rewardVideoPanel == null)
        {
            rewardVideoPanel = GUIView.PresentPopoverViewFormPath(
             "Guide/GuideCanvas",
             rewardVideoViewPath,
             Vector3.one,
             Vector3.zero,
             GUIView.presentType.directly,
             0.5f, DG.Tweening.Ease.Linear,
             true, false);
        }
        else
        {
            rewardVideoPanel.SetActive(true);
        }

    }

    public void ShowFirstMeetStarWordView()
    {
        GUIView.PresentPopoverViewFormPath(
            "Guide/GuideCanvas",
            firstMeetStarWordViewPath, Vector3.one, Vector3.zero,
            GUIView.presentType.directly, 0.5f, DG.Tweening.Ease.Linear,
            true, false);

    }

    public void ShowFirstFoundBonusWordView()
    {
        GUIView.PresentPopoverViewFormPath(
            "Guide/GuideCanvas",
            firstFoundBonusWordViewPath, Vector3.one, Vector3.zero,
            GUIView.presentType.directly, 0.5f, DG.Tweening.Ease.Linear,
            true, false);
    }



    public void ShowPlayGuideView_1()
    {

        GUIView.PresentPopoverViewFormPath(
            "Guide/GuideCanvas",
            PlayGuideView_1Path, Vector3.one, Vector3.zero,
            GUIView.presentType.directly, 0.5f, DG.Tweening.Ease.Linear,
            true, false);
    }

    public void ShowPlayGuideView_2()
    {
        GUIView.PresentPopoverViewFormPath(
            "Guide/GuideCanvas",
            PlayGuideView_2Path, Vector3.one, Vector3.zero,
            GUIView.presentType.directly, 0.5f, DG.Tweening.Ease.Linear,
            true, false);
    }

    public void ShowFirstCompleteOneSeriesView()
    {
        GUIView.PresentPopoverViewFormPath(
            "Guide/GuideCanvas",
            FirstCompleteOneSeriesViewPath, Vector3.one, Vector3.zero,
            GUIView.presentType.directly, 0.5f, DG.Tweening.Ease.Linear,
            true, false);
    }

    public void ShowRemoveAdView()
    {
        GUIView.PresentPopoverViewFormPath(
           "Guide/GuideCanvas",
           RemoveAdViewPath, Vector3.one, Vector3.zero,
           GUIView.presentType.directly, 0.5f, DG.Tweening.Ease.Linear,
           true, false);
    }

    void onEnterPlayGameView()
    {
        // Level order 1 schedules the first play guide, order 3 the shuffle-or-hint guide and
        // order 2 the star-word guide; other orders show nothing.
        if (GameInfoHolder.Instance.currentLevel.order == 1)
        {
            if (PlayerPrefs.HasKey("First_Play_Level_1"))
            {
                return;
            }

            // The key is written as soon as the guide is scheduled, so entering the level again
            // never schedules a second copy. Invoke finds the Show method by name, so these
            // strings must match the method names exactly.
            Invoke("ShowPlayGuideView_1", 0.6f);

            PlayerPrefs.SetInt("First_Play_Level_1", 1);
        }
        else if (GameInfoHolder.Instance.currentLevel.order == 3)
        {
            if (PlayerPrefs.HasKey("First_Play_Level_3"))
            {
                return;
            }

            Invoke("ShowUseShuffleOrHintGuideView", 0.6f);
            PlayerPrefs.SetInt("First_Play_Level_3", 1);
        }
        else if (GameInfoHolder.Instance.currentLevel.order == 2)
        {
            if (PlayerPrefs.HasKey("First_Play_Level_8"))
            {
                return;
            }

            Invoke("ShowFirstMeetStarWordView", 0.6f);
            PlayerPrefs.SetInt("First_Play_Level_8", 1);
        }
    }

    void onInterstitialCompleted()
    {
        if (PlayerPrefs.HasKey("First_Close_interstitial_ad"))
        {
            return;
        }

        // Only the first completed interstitial stores the flag and schedules the remove-ad offer
        // 0.2 seconds later.
        PlayerPrefs.SetInt("First_Close_interstitial_ad", 1);

        Invoke("ShowRemoveAdView", 0.2f);
    }

    public void onBonusWordReveal()
    {
        if (PlayerPrefs.HasKey("First_onBonusWordReveal"))
        {
            return;
        }

        PlayerPrefs.SetInt("First_onBonusWordReveal", 1);

        // Shown at once, unlike the other flagged guides, which are scheduled with Invoke.
        ShowFirstFoundBonusWordView();
    }

    public void onFinishSeriesAtChapterSelectPage()
    {
        if (PlayerPrefs.HasKey("first_FinishSeries_AtChapterSelectPage"))
        {
            return;
        }

        // Players already past the first 7-level series only get the flag set, with no pop-up.
        if (GameData.Instance.UnlockLevel > 8)
        {
            PlayerPrefs.SetInt("first_FinishSeries_AtChapterSelectPage", 1);
            return;

        }
        PlayerPrefs.SetInt("first_FinishSeries_AtChapterSelectPage", 1);


        // The pop-up appears 0.5 seconds after the flag is stored.
        Invoke("ShowFirstCompleteOneSeriesView", 0.5f);
    }

    void SetFinishSeriesAtChapterSelectPageFlag()
    {
        PlayerPrefs.SetInt("first_FinishSeries_AtChapterSelectPage", 1);
    }
}
