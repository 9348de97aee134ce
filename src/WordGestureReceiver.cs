/*
 * Handles presses and drag-overs on a single letter tile. The first press on the tile, or the
 * first entry during a drag, adds it to the word being built; entering an earlier tile can step
 * the path back by one. The tile shares GestureController's Pressed flag, so entering it only
 * counts while a press is active. Its own block flag follows the same popup, guide, completion and
 * view-leaving events as GestureController. Select and Cancel switch the highlight images.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WordGestureReceiver : MonoBehaviour
{
    RectTransform self;
    public bool didAddToList;
    public char character;
    public Image wordBackground;
    public Image wordColorImage;
    public Text letterText;
    public bool textColorIsBlack;
    public bool textColorIsDeepBlue;

    void Start()
    {
        self = GetComponent<RectTransform>();
        SingleInstance<GameEventController>.Instance.onLevelCompleted += () =>
        {
            disableGesture = true;
        };

        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += OnViewWillDisappear;
    }
	private bool _dg;
	private bool disableGesture
	{
		get
		{
			return _dg;
		}
		set
		{
			_dg = value;
		}
	}
    void OnEnable()
    {
        disableGesture = false;
        // Copied on every enable, so a ColorConfig change takes effect the next time the tile is
        // enabled.
        textColorIsDeepBlue = SingleInstance<ColorConfig>.Instance.textColorShouldBeDeepBlue;
        SingleInstance<UIViewController>.Instance.onPopupViewClear += onPopupViewClear;
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen += onPopupViewOnScreen;
		SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
		SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
        SingleInstance<GameEventController>.Instance.onWordCollectCompleted += disableButtonOnGameComplete;
    }

    void OnDisable()
    {
        SingleInstance<UIViewController>.Instance.onPopupViewClear -= onPopupViewClear;
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen -= onPopupViewOnScreen;
		SingleInstance<GuideViewController>.Instance.onGuideViewPresent -= onGuideViewPresent;
		SingleInstance<GuideViewController>.Instance.onGuideViewDismiss -= onGuideViewDismiss;
        SingleInstance<GameEventController>.Instance.onWordCollectCompleted -= disableButtonOnGameComplete;

        // Hides the highlight so a disabled tile is not left shown as selected.
        Cancel();
    }

    void OnViewWillDisappear()
    {
        disableGesture = true;
    }


    public void disableButtonOnGameComplete()
    {
        disableGesture = true;
    }

    public void DisableButtonFor(float delay)
    {
        disableGesture = true;
        // Invoke calls EnableButton by name, so renaming that method stops the re-enable.
        Invoke("EnableButton", delay);
    }

    void EnableButton()
    {
        disableGesture = false;
    }





	void onPopupViewClear()
	{
		disableGesture = false;
	}
	void onPopupViewOnScreen()
	{
		disableGesture = true;
	}
	void onGuideViewDismiss(string type)
	{
		if((type.Equals("FirstEnterGame1")) || (type.Equals("FirstEnterGame2")))
			return;
		disableGesture = false;
	}
	void onGuideViewPresent(string type)
	{
		if((type.Equals("FirstEnterGame1")) || (type.Equals("FirstEnterGame2")))
			return;
		disableGesture = true;
	}

    void OnMouseDown()
    {
		// OnMouseDown and OnMouseEnter are Unity callbacks that only fire when this object has a
		// collider.
		if (disableGesture) return;
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
			return;

		// Setting the shared flag lets GestureController's hold and release checks act on a stroke
		// that began on a tile.
		if (!SingleInstance<GestureController>.Instance.Pressed)
		{
			SingleInstance<GestureController>.Instance.Pressed = true;
		}

        if (!didAddToList)
        {
            didAddToList = true;
            SelectWord();
        }
        else 
        {
            TryUnSelectWord();
        }
    }

    void OnMouseEnter()
    {
		if (disableGesture) return;
		if (!SingleInstance<GestureController>.Instance.Pressed) return;

        if (!didAddToList)
        {
            didAddToList = true;
            SelectWord();
        }
        else 
        {
            TryUnSelectWord();
        }

    }

    void SelectWord()
    {
		SingleInstance<GameEventController>.Instance.AddWord(this);
        SingleInstance<GameEventController>.Instance.AddAnchorPoint(self.localPosition, false);
		// The sound key is offset by the number of letters already picked, so each successive
		// letter plays a different effect.
		SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.letter_x + SingleInstance<PickupedLetterHandler>.Instance.pickupedWords.Count);
	}

    void TryUnSelectWord()
    {
        if (GUILinePath.Instance.anchorPointsList.Count <= 2) return;
        // Only the tile at index Count - 3 can be released; with 5 anchors that is index 2.
        // IndexOf returns the first anchor equal to this tile's position.
        if (GUILinePath.Instance.anchorPointsList.IndexOf(self.localPosition) == GUILinePath.Instance.anchorPointsList.Count - 1 - 2)
        {
			SingleInstance<GameEventController>.Instance.RemoveAnchorPoint (false);
			SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.unletter_x + SingleInstance<PickupedLetterHandler>.Instance.pickupedWords.Count);
        }

    }
    public void Select()
    {
        wordBackground.enabled = true;
        wordColorImage.enabled = true;
    }

    public void Cancel()
    {
        wordBackground.enabled = false;
        wordColorImage.enabled = false;
    }
}
