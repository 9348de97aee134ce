using UnityEngine;

/// <summary>
/// Complete screen: shows Next, or the chapter reward to collect when the level closed its chapter;
/// the tap pays the reward, offers an interstitial and goes on to the next level, or to the chapter
/// list when a series or chapter was finished.
/// </summary>
public class CompleteLevelView : MonoBehaviour
{
    [SerializeField]
    private NextBtn nextBtn;

    private bool chapterFinished;
    private bool seriesFinished;
    private bool didTapNext;

    void Start()
    {
        SingleInstance<CompleteLevelViewController>.Instance.onViewWillAppear += OnViewWillAppear;
    }

    void OnViewWillAppear()
    {
        didTapNext = false;
        GameInfoHolder info = SingleInstance<GameInfoHolder>.Instance;
        WordLevel level = info.completedLevel;
        // Only the newest level counts: a replayed level unlocks nothing.
        bool isNewLevel = level.order == info.lastUnlockLevel;
        chapterFinished = isNewLevel && level.order == level.Series.Chapter.lastLevelAtChapter;
        seriesFinished = isNewLevel && level.order == level.Series.lastLevelAtSet;

        if (isNewLevel)
            SingleInstance<GameData>.Instance.UpdateBrilliancePointAfterPlayingANewLevel();

        if (chapterFinished)
            nextBtn.SetViewAsCollectBonusLevelCompleted();
        else
            nextBtn.SetViewAsNext();

        if (SingleInstance<GameConfig>.Instance.ReviewLevels.Contains(level.order) && !SingleInstance<GameData>.Instance.isRated)
            SingleInstance<GUIEventHandler>.Instance.DisplayRateView();
    }

    public void Next()
    {
        // A tap while the screen is still switching in would be dropped by the scene manager.
        if (didTapNext || ApplicationSceneManager.Instance.isChangingScene)
            return;
        didTapNext = true;
        SingleInstance<AdController>.Instance.TryShowInterstitalAD();
        if (chapterFinished)
        {
            SingleInstance<PlayerCoinManager>.Instance.PlayerFinishChapter();
            nextBtn.PlayCoinAnimation();
            // The chapter list opens once the coins have landed.
            Invoke("GoToChapterSelect", 0.6f);
        }
        else if (seriesFinished)
        {
            GoToChapterSelect();
        }
        else
        {
            SingleInstance<GameInfoHolder>.Instance.GoToNextLevel();
            ApplicationSceneManager.Instance.SwitchToPlayGameScene();
        }
    }

    void GoToChapterSelect()
    {
        SingleInstance<GameInfoHolder>.Instance.GoToChapterSelectAction();
        ApplicationSceneManager.Instance.SwitchToSelectChapterScene();
    }
}
