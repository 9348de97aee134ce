/*
 * Shows progress through the series of the level just completed. When that level is the last
 * unlocked one, the bar starts one step back, animates forward, and at the series end swaps to a
 * completion banner after a short delay; otherwise the bar is set directly from the level's Series
 * data. OnDisable hides both objects so the next enable starts clean.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CompletedLevelProgress : MonoBehaviour {

	[SerializeField] private GameObject progressObject;
	[SerializeField] private GameObject seriesCompletedObject;
	[SerializeField] private Text seriesCompletedText;

	[SerializeField] private Image progressFillImage;
	[SerializeField] private Text seriesNameProgressText;

	void OnEnable()
	{
        if (SingleInstance<GameInfoHolder>.Instance.completedLevel.order
            == SingleInstance<GameInfoHolder>.Instance.lastUnlockLevel)
        {
            SetViewForNewCompletedLevel();
        }
        else
        {
            SetViewForEarlyComletedLevel();
        }

	}

    private void SetViewForNewCompletedLevel()
    {
        var isWeekChallenge = SingleInstance<GameInfoHolder>.Instance.completedLevel.order <= 35;

        // Start from one.
        var currentLevelIndexInSeries = SingleInstance<GameInfoHolder>.Instance.currentLevel.order;
        // The index counts from 1: order 10 gives (10-1)%7+1 = 3, order 14 gives 7, the last of
        // its series, and order 40 gives (40-35-1)%30+1 = 5.
        if (isWeekChallenge)
        {
            currentLevelIndexInSeries = (currentLevelIndexInSeries - 1) % 7 + 1;
        }
        else
        {
            currentLevelIndexInSeries = (currentLevelIndexInSeries - 35 - 1) % 30 + 1;
        }

        var totalProgress = isWeekChallenge ? 7 : 30;
        var seriesInfoName = isWeekChallenge ? "WEEK" : "MONTH";

        // Show Previous one
        progressFillImage.fillAmount = (currentLevelIndexInSeries - 1) * 1.0f / totalProgress;
        seriesNameProgressText.text = string.Format("{0} {1}/{2}", seriesInfoName, (currentLevelIndexInSeries - 1), totalProgress);

        progressObject.SetActive(true);

        progressFillImage.DOFillAmount(currentLevelIndexInSeries / (totalProgress * 1.0f), 0.5f).SetDelay(0.25f).OnComplete(() =>
        {
            seriesNameProgressText.text = string.Format("{0} {1}/{2}", seriesInfoName, currentLevelIndexInSeries, totalProgress);
            if (currentLevelIndexInSeries == totalProgress)
            {
                // Invoked by name, so ShowSeriesCompletedObject must keep that name.
                Invoke("ShowSeriesCompletedObject", 0.25f);
            }
        });
    }

    private void SetViewForEarlyComletedLevel()
    {
        // Counted from the series' firstLevelAtSet: order 12 in a series starting at 8 gives 5.
        var currentLevelIndexInSeries = SingleInstance<GameInfoHolder>.Instance.completedLevel.order
        - SingleInstance<GameInfoHolder>.Instance.completedLevel.Series.firstLevelAtSet + 1;
        var totalProgress = SingleInstance<GameInfoHolder>.Instance.completedLevel.Series.levels;
        progressFillImage.fillAmount = (currentLevelIndexInSeries * 1.0f / totalProgress);
        seriesNameProgressText.text = string.Format("{0} {1}/{2}", SingleInstance<GameInfoHolder>.Instance.completedLevel.Series.name, currentLevelIndexInSeries, totalProgress);

        progressObject.SetActive(true);
    }



	void OnDisable()
	{
		progressObject.SetActive (false);
		seriesCompletedObject.SetActive (false);
	}

	private void ShowSeriesCompletedObject()
	{
		// Same 35 cut-off as in SetViewForNewCompletedLevel.
		var isWeekChallenge = SingleInstance<GameInfoHolder>.Instance.completedLevel.order <= 35;

		var seriesInfoName = isWeekChallenge ? "WEEK" : "MONTH";

		seriesCompletedText.text = string.Format("{0} PUZZLES COMPLETE!", seriesInfoName);


		progressObject.SetActive (false);
		seriesCompletedObject.SetActive (true);
	}
}
