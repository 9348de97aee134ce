/*
 * Draws one word-series circle on a series screen and opens its levels on click. setView sets the
 * circle's size, colour, shadow, name text, lock icon and pulsing circle for the Complete, Lock or
 * Playing state, and the two update methods animate the Lock-to-Playing and Playing-to-Complete
 * changes with tweens and named Invoke calls. The static buttonCanResponse gates the clicks of
 * every instance at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WordSetBtn : MonoBehaviour {

	public WordSeries data;

	[SerializeField]
	private Shadow shadow;
	public RectTransform circleRT;

    public Image circleImage;
	public Text wordSetNameText;
	[SerializeField]
	private Button btn;

	public GameObject AnimateCircle;

	public Image lockImage;
	[SerializeField]
	private Vector2 completeCircleSize;
	[SerializeField]
	private Vector2 playingCircleSize;
	[SerializeField]
	private Vector2 lockedCircleSize;
	/// <summary>
	/// Shared by all instances; while false, GoToThisSet returns without acting.
	/// </summary>
	public static bool buttonCanResponse = true;

	[SerializeField]
	private GameObject appearAnimationObject;
	[SerializeField]
	private GameObject disappearAnimationObject;

	/// <summary>
	/// Fetched from lockImage on each access, not cached.
	/// </summary>
	private GUIRotateSeqenceAnimation unlockAnimation
	{
		get
		{
			return lockImage.GetComponent<GUIRotateSeqenceAnimation>();
		}
	}
	
	private Color fillColor;

	private GUIScaleSequenceAnimation _animationCircleScaleScript;
	private GUIScaleSequenceAnimation AnimationCircleScaleScript
	{
		get
		{
			if (_animationCircleScaleScript == null)
			{
                _animationCircleScaleScript = AnimateCircle.GetComponent<GUIScaleSequenceAnimation> ();
			}

			return _animationCircleScaleScript;
		}
	}

	private RectTransform _animationCircleRt;
	public RectTransform AnimationCircleRt
	{
		get
		{
			if (_animationCircleRt == null)
			{
                _animationCircleRt = AnimateCircle.GetComponent<RectTransform> ();
			}
			return _animationCircleRt;
		}
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void GoToThisSet()
	{
		if(buttonCanResponse == false)
		{
			return ;
		}
		SingleInstance<GameInfoHolder>.Instance.currentSeries = this.data;
		ApplicationSceneManager.Instance.SwitchToSelectLevelScene();	
	}


	public void setView(WordSeries wordset, WordSetState state)
	{
		this.data = wordset;
		// fillColor is kept for ShowSetName and updateViewFromPlayingToComplete as well as the
		// Playing branch.
		fillColor = Easy.Dev.Utils.ColorUtils.ParseHtml(wordset.fill_color + "ff");

		switch (state)
		{
			case WordSetState.Complete:
				shadow.enabled = true;
				btn.interactable = true;
				wordSetNameText.text = this.data.name;
				wordSetNameText.enabled = true;
				AnimateCircle.SetActive(false);
				lockImage.enabled = false;
				circleRT.sizeDelta = completeCircleSize;
				// Series in the first ten chapters of allChapters take a theme colour by name,
				// later ones their own fill_color; a chapter not in the list gives index -1 and so
				// also takes the theme colour.
				var isWordSetNeedColor	= SingleInstance<ChapterData>.Instance.allChapters.IndexOf (wordset.Chapter) < 10;
				if (isWordSetNeedColor) {
					this.circleImage.color = Easy.Dev.Utils.ColorUtils.ParseHtml (SingleInstance<ColorConfig>.Instance.getThemeColor(wordset.name) + "ff");
				} else {
					this.circleImage.color = Easy.Dev.Utils.ColorUtils.ParseHtml (wordset.fill_color + "ff");
				}

				wordSetNameText.color = SingleInstance<ColorConfig>.Instance.textColorShouldBeDeepBlueForSeries (wordset) 
					? SingleInstance<ColorConfig>.Instance.specialYellowFontColor 
					: Color.white;
				break;
			case WordSetState.Lock:
				shadow.enabled = true;
				btn.interactable = false;
				wordSetNameText.enabled = false;
				AnimateCircle.SetActive(false);
				lockImage.enabled = true;
				var isNeedCircleColor = SingleInstance<ChapterData>.Instance.allChapters.IndexOf (wordset.Chapter) < 10;
				if (isNeedCircleColor) {
					circleImage.color = Easy.Dev.Utils.ColorUtils.ParseHtml (SingleInstance<ColorConfig>.Instance.getThemeColor(wordset.name) + "ff");
				} else {
					circleImage.color = Easy.Dev.Utils.ColorUtils.ParseHtml (wordset.fill_color + "ff");
				}
				circleRT.sizeDelta = lockedCircleSize;
				break;

			case WordSetState.Playing:
				// Recentred here because updateViewFromPlayingToComplete slides the pulsing circle
				// 190 units right.
				AnimationCircleRt.anchoredPosition = Vector2.zero;
				shadow.enabled = false;
				btn.interactable = true;
				wordSetNameText.text = this.data.name;
				wordSetNameText.enabled = true;
				AnimateCircle.SetActive (true);
				AnimationCircleScaleScript.enabled = true;
				lockImage.enabled = false;
				circleRT.sizeDelta = playingCircleSize;
				circleImage.color = Color.white;
				wordSetNameText.color = fillColor;
				break;
		}
	}

	/// <summary>
	/// The circle turns white and grows over 0.6 s; the name appears at 0.5 s and unlockThisSet
	/// fixes the end state at 0.6 s. Both are Invoked by name, so those names must stay.
	/// </summary>
	public void updateViewFromLockedToPlaying()
	{
		unlockAnimation.enabled = true;
		shadow.enabled = false;
		circleImage.DOColor(Color.white, 0.6f);
		circleRT.DOSizeDelta(playingCircleSize, 0.6f);
		Invoke("unlockThisSet", 0.6f);
		Invoke("ShowSetName", 0.5f);
	}

	private void ShowSetName()
	{
		wordSetNameText.text = this.data.name;
		wordSetNameText.enabled = true;
		wordSetNameText.DOColor(fillColor, 0.3f);
	}


	public void updateViewFromPlayingToComplete()
	{
		wordSetNameText.DOColor(Color.white, 0.6f);
		circleImage.DOColor(SingleInstance<ChapterData>.Instance.allChapters.IndexOf (data.Chapter) < 10
			? Easy.Dev.Utils.ColorUtils.ParseHtml (SingleInstance<ColorConfig>.Instance.getThemeColor(data.name) + "ff") : fillColor, 0.6f);
		circleRT.DOSizeDelta(completeCircleSize, 0.6f);
		// Shadow and pulsing circle are reset only after the 190-unit slide ends.
		AnimationCircleRt.DOAnchorPosX(AnimationCircleRt.anchoredPosition.x+190, 0.6f).OnComplete(()=>
			{
				shadow.enabled = true;
				AnimateCircle.SetActive(false);
			});
	}

    /// <summary>
    /// Reached by Invoke from updateViewFromLockedToPlaying; sets the Playing layout without
    /// touching colours or shadow and stops the lock's rotate animation.
    /// </summary>
    public void unlockThisSet()
	{
		wordSetNameText.text = this.data.name;
		wordSetNameText.enabled = true;
		AnimateCircle.SetActive(true);
		lockImage.enabled = false;
		circleRT.sizeDelta = playingCircleSize;
		btn.interactable = true;
		unlockAnimation.enabled = false;
	}

	public void SetToComplete()
	{
		this.setView(this.data,WordSetState.Complete);
	}


	/// <summary>
	/// Off-then-on restarts the appear animation even if it was already running.
	/// </summary>
	public void btnAppear()
	{
		disappearAnimationObject.SetActive(false);
		appearAnimationObject.SetActive(false);
		appearAnimationObject.SetActive(true);
	}
		
	public void btnDisappear()
	{
		appearAnimationObject.SetActive(false);
		disappearAnimationObject.SetActive(false);
		disappearAnimationObject.SetActive(true);
	}

	public void disableAnimationObject()
	{
		if(appearAnimationObject.activeSelf)
		{
			appearAnimationObject.SetActive(false);
		}
		if(disappearAnimationObject.activeSelf)
		{
			disappearAnimationObject.SetActive(false);
		}
	}
}
