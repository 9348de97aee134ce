/*
 * Home screen play button. OnEnable switches to a coming-soon state when the last played level
 * order exceeds the number of loaded levels. Play loads the unlocked level and its series and
 * chapter into GameInfoHolder, switches to the game scene and ignores repeat taps.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Easy.Dev.Utils;

public class HomeViewManager : MonoBehaviour
{
	[SerializeField] private Button playBtn;
	[SerializeField] private GameObject playObj;
	[SerializeField] private GameObject commingSoonObj;

	/// <summary>
	/// Latches on the first tap and is reset only in OnEnable.
	/// </summary>
	private bool playBtnClick = false;
	public void Play()
	{
		if (playBtnClick)
			return;
		playBtnClick = true;
		if (SingleInstance<GameData>.Instance.NeverPlayBefore)
		{
			SingleInstance<GameData>.Instance.NeverPlayBefore = false;
		}
		// Level numbers start at 1: with 50 levels, UnlockLevel 51 stops here, while UnlockLevel
		// 50 reads index 49 below.
		if (SingleInstance<GameData>.Instance.LastPlayingLevelOrder > SingleInstance<LevelData>.Instance.allLevelsData.Count
			|| SingleInstance<GameData>.Instance.UnlockLevel > SingleInstance<LevelData>.Instance.allLevelsData.Count)
			return;
		if (SingleInstance<LevelData>.Instance.allLevelsData.Count > 0)
		{
			// Series and chapter are taken from the chosen level, so all three values stay
			// consistent.
			SingleInstance<GameInfoHolder>.Instance.currentLevel = SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.UnlockLevel - 1];
			SingleInstance<GameInfoHolder>.Instance.currentSeries = SingleInstance<GameInfoHolder>.Instance.currentLevel.Series;
			SingleInstance<GameInfoHolder>.Instance.currentChapter = SingleInstance<GameInfoHolder>.Instance.currentSeries.Chapter;
		}
		ApplicationSceneManager.Instance.SwitchToPlayGameScene();
	}

	void OnEnable()
	{
		playBtnClick = false;
		bool isCommingSoon = SingleInstance<GameData>.Instance.LastPlayingLevelOrder > SingleInstance<LevelData>.Instance.allLevelsData.Count;
		playBtn.interactable = !isCommingSoon;
		playObj.SetActive(!isCommingSoon);
		commingSoonObj.SetActive(isCommingSoon);
	}
	void Start()
	{
		if (SingleInstance<UIViewController>.Instance.isPopupViewAboutToShow())
		{
			// Switches off the Button component for 2.5 seconds while a popup is about to show;
			// Invoke finds EnablePlayBtn by its name.
			playBtn.enabled = false;
			Invoke("EnablePlayBtn", 2.5f);
		}

	}
	private void EnablePlayBtn()
	{
		playBtn.enabled = true;
	}
}
