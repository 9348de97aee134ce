/*
 * Turns mouse or touch input into the word-drawing path. A press outside UI starts a new anchor
 * point, holding moves the last anchor to the pointer, and release ends the stroke through
 * GameEventController. Pointer positions are converted into targetRect's local space through cam.
 * A private flag blocks all of this while popups or most guides are shown, after the level's words
 * are collected, after level completion, or while the play view is leaving. Pressed is public and
 * shared with WordGestureReceiver, which sets it when a letter tile is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GestureController : SingleInstance<GestureController> 
{
    public Camera cam;
    public RectTransform targetRect;	
	[SerializeField]
	private bool _pressed;

	public bool Pressed
	{
		get {return this._pressed;}
		set {this._pressed = value;}
	}
    void Awake()
    {
        SingleInstance<GestureController>.Instance = this;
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

    void Start()
    {
        SingleInstance<GameEventController>.Instance.onLevelCompleted += () =>
        {
            disableGesture = true;
        };

        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += OnViewWillDisappear;
    }


    void OnEnable()
    {
        // Each enable starts unblocked, whatever state the previous session left behind.
        disableGesture = false;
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

		// Clears a press left open by disabling mid-drag, so no anchor update or FingerLeftScreen
		// follows after re-enabling.
		this.Pressed = false;
    }

    void OnViewWillDisappear()
    {
        disableGesture = true;
    }

    void Update()
    {
        // Checked before the button-down test, so a press that starts while disabled never sets
        // Pressed, and its later move and release are not forwarded.
        if (disableGesture) return;


		if (Input.GetMouseButtonDown(0))
		{

			// Returns from the whole frame, so a press on a UI element neither starts a stroke nor
			// reaches the hold and release checks.
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
				return;

			this.Pressed = true;

			Vector2 pos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (
				this.targetRect, Input.mousePosition, this.cam, out pos);

			// The true flag differs from the false that WordGestureReceiver passes when a letter
			// tile adds its own anchor.
			SingleInstance<GameEventController> .Instance.AddAnchorPoint (new Vector3 (pos.x, pos.y, 1), true);
		}

		if (Input.GetMouseButton(0) && this.Pressed)
		{
			Vector2 pos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (
				this.targetRect, Input.mousePosition, this.cam, out pos);
			
			SingleInstance<GameEventController> .Instance.UpdateLastAnchorPoint (new Vector3 (pos.x, pos.y, 1));
		}

		if (Input.GetMouseButtonUp(0) && this.Pressed) 
		{
			this.Pressed = false;

			SingleInstance<GameEventController> .Instance.FingerLeftScreen ();
		}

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
		// The two first-entry guides leave the block state untouched, so input stays as it was
		// while they show.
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

    public void disableButtonOnGameComplete()
    {
        disableGesture = true;
    }

    public void DisableButtonFor(float delay)
    {
        disableGesture = true;
        // Invoke looks the method up by name, so renaming EnableButton silently stops the
        // re-enable.
        Invoke("EnableButton", delay);
    }

    void EnableButton()
    {
        disableGesture = false;
    }
}
