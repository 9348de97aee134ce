/*
 * Draws one level bubble in a level-select grid. setView compares the level order with the
 * unlocked level and picks a locked, completed or playing look, each setting colors, sizes and
 * shadow. Completed and playing cells place the level's letters around the circle, using offsets
 * from RoundPositionCalculator scaled by YScale. Appear and Disappear replay the entry or exit
 * animation objects, and Play opens the game scene on this cell's level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Easy.Dev.Utils;

public class LevelSelectCell : MonoBehaviour
{
	public int indexAtSet;
	public WordLevel data;
	[SerializeField] private Text levelIndexText;
	[SerializeField] private Image bgImage;
	[SerializeField] private Shadow bgImageShadow;
	[SerializeField] private RectTransform circleRT;
	[SerializeField] private Button startBtn;
	[SerializeField] private Transform AlphabetTray;
	[SerializeField] private GameObject animateRing;
	[SerializeField] private Text[] alphabetText;

	[SerializeField] private Vector2 completeCircleSize;
	[SerializeField] private Vector2 playingCircleSize;
	[SerializeField] private Vector2 lockedCircleSize;

	[SerializeField] private GameObject appearAnimationObject;
	[SerializeField] private GameObject disappearAnimationObject;

	/// <summary>
	/// Multipliers for the letter positions: the playing cell uses the larger value, so its letters
	/// sit farther from the center.
	/// </summary>
	const float completeScaleSize = 62;
	const float playingScaleSize = 82;
	/// <summary>
	/// Set by the completed or playing view just before SetAlphabetText reads it.
	/// </summary>
	float YScale = completeScaleSize;

	Transform levelIndexTextTransform;

	WordSeries wordsetForView;
	void Awake()
	{
		levelIndexTextTransform = levelIndexText.transform;
	}

	public void setView(WordLevel wordlevel, WordSeries wordset, int idxAtSet)
	{
		data = wordlevel;
		wordsetForView = wordset;
		indexAtSet = idxAtSet;
		// The shown number is the set's first level plus this cell's index; with firstLevelAtSet
		// 10 and index 3 it shows 13.
		levelIndexText.text = (wordset.firstLevelAtSet + idxAtSet).ToString();
		// Appends "ff" as full alpha to the series digit color before parsing it.
		levelIndexText.color = ColorUtils.ParseHtml(SingleInstance<GameInfoHolder>.Instance.currentSeries.digit_color + "ff");
		animateRing.SetActive(false);
		// Reset here so that locked cells stay unclickable; the completed and playing views turn
		// it back on.
		startBtn.interactable = false;
		// An order above UnlockLevel is locked, one below is completed, and an equal order is the
		// level currently being played.
		if (wordlevel.order > SingleInstance<GameData>.Instance.UnlockLevel)
		{
			setViewForLocked();
			return;
		}
		else if (wordlevel.order < SingleInstance<GameData>.Instance.UnlockLevel)
		{
			setViewForCompleted();
			return;
		}
		else
		{
			setViewForPlaying();
		}

	}
	private void setViewForLocked()
	{
		bgImage.color = SingleInstance<ColorConfig>.Instance.currentSeriesColor;
		circleRT.sizeDelta = lockedCircleSize;
		HideAlphaBet();
		levelIndexTextTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(95, 60);
		levelIndexText.fontSize = 48;
		bgImageShadow.enabled = true;
		bgImageShadow.effectDistance = new Vector2(0, -9);
	}
	private void setViewForCompleted()
	{
		bgImage.color = SingleInstance<ColorConfig>.Instance.currentSeriesColor;
		circleRT.sizeDelta = completeCircleSize;
		int wordLength = data.words.Length;
		Color alphabetTextColor = SingleInstance<ColorConfig>.Instance.currentSeriesTextColor;
		foreach (var item in alphabetText)
		{
			item.color = alphabetTextColor;
			// The font shrinks 1.2 points for each letter beyond three: 5 letters give (int)(36 -
			// 2.4) = 33.
			item.fontSize = (int)(36 - (wordLength - 3) * 1.2f);
		}
		YScale = completeScaleSize;
		SetAlphabetText();
		startBtn.interactable = true;
		levelIndexTextTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(95, 60);
		levelIndexText.fontSize = 48;
		bgImageShadow.enabled = true;
		bgImageShadow.effectDistance = new Vector2(0, -5);
	}
	private void setViewForPlaying()
	{
		bgImage.color = Color.white;
		circleRT.sizeDelta = playingCircleSize;
		animateRing.SetActive(true);
		startBtn.interactable = true;
		int wordLength = data.words.Length;
		foreach (var item in alphabetText)
		{
			item.color = Color.black;
			// Same shrink from a larger base: 5 letters give (int)(44 - 2.4) = 41.
			item.fontSize = (int)(44 - (wordLength - 3) * 1.2f);
		}
		YScale = playingScaleSize;
		SetAlphabetText();
		levelIndexTextTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 60);
		levelIndexText.fontSize = 58;
		// Overrides the series digit color that setView applied.
		levelIndexText.color = Color.black;
		bgImageShadow.enabled = false;
	}
	private void SetAlphabetText()
	{
		char[] words = data.words.ToCharArray();
		// One position is returned per letter; Text slots beyond the returned count are hidden.
		Vector2[] posArray = RoundPositionCalculator.positionForItemCount(words.Length);
		for (int i = 0; i < alphabetText.Length; i++)
		{
			if (i >= posArray.Length)
			{
				alphabetText[i].enabled = false;
			}
			else
			{
				alphabetText[i].enabled = true;
				// Offsets are scaled by YScale and shifted down 4 units; in the playing view an
				// offset of (0, 1) lands at (0, 78).
				alphabetText[i].rectTransform.anchoredPosition = new Vector2(posArray[i].x * YScale, posArray[i].y * YScale - 4);
				alphabetText[i].text = words[i].ToString();
			}
		}
	}
	private void HideAlphaBet()
	{
		for (int i = 0; i < alphabetText.Length; i++)
		{
			alphabetText[i].enabled = false;
		}
	}

	public void Appear()
	{
		// Switching the object off and then on makes it pass through enable again, so the entry
		// animation replays even if the object was already active.
		disappearAnimationObject.SetActive(false);
		appearAnimationObject.SetActive(false);
		appearAnimationObject.SetActive(true);
	}
	public void Disappear()
	{
		appearAnimationObject.SetActive(false);
		disappearAnimationObject.SetActive(false);
		disappearAnimationObject.SetActive(true);
	}

	public void Play()
	{
		// Only the level is set here; currentSeries and currentChapter keep whatever values they
		// already hold.
		SingleInstance<GameInfoHolder>.Instance.currentLevel = data;
		ApplicationSceneManager.Instance.SwitchToPlayGameScene();
	}

}
