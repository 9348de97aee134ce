/*
 * Shows the reward-video button only while the play screen is active and a reward video is ready.
 * Entering the play screen checks AdController's ready flag, and a newly loaded video shows the
 * button if the play screen is active. Leaving the screen or starting a video hides the button.
 */
using UnityEngine;

public class RewardVideoBtnController : MonoBehaviour {

    [SerializeField]
    GameObject videoBtnObj;

    bool isOnGameView = false;

	// Use this for initialization
	void Start () {
        GUIEventHandler.Instance.onEnterPlayGameView += EnterGameView;
        GUIEventHandler.Instance.onExitPlayGameView += ExitGameView;
        // Completed reward videos trigger UIViewController's coin animation directly; this script
        // has no handler of its own for that event.
        GUIEventHandler.Instance.onRewardVideoCompleted += UIViewController.Instance.PlayCoinAnimation;
        // A video that loads outside the play screen leaves the button hidden until the screen is
        // entered again.
        AdManager.Instance.onRewardVideoLoadedAction += OnVideoReady;

    }

    void EnterGameView()
    {
        isOnGameView = true;
        CheckVideoStatus();
    }

    void ExitGameView()
    {
        isOnGameView = false;
        HideBtn();
    }

    void OnVideoReady()
    {
        if (isOnGameView)
        {
            ShowBtn();
        }
    }

    void CheckVideoStatus()
    {
        if (AdController.Instance.rewardVideoReady)
        {
            ShowBtn();
        }
    }

    void HideBtn()
    {
        videoBtnObj.SetActive(false);
    }

    void ShowBtn()
    {
        videoBtnObj.SetActive(true);
    }

    public void PlayRewardVideo()
    {
        AdController.Instance.TryShowRewardVideo();
        // The button hides as soon as a video is requested, whatever TryShowRewardVideo does.
        HideBtn();
    }
}
