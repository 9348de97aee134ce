/*
 * Runs the settings popup, which appears on each enable and closes through CloseView. Closing pops
 * the popup from the presenting stack and fades it out, and the fade's completion deactivates the
 * GameObject. didCloseSetting blocks closing until the appear fade is done and after a close has
 * begun.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingViewController : MonoBehaviour,IViewControllerDelegate,IPopupView {
	[SerializeField]
	private Image BackgroundShadow;

	[SerializeField]
	private GameObject settingViewAppearAnimationObject;
	[SerializeField]
	private GameObject settingViewDisppearAnimationObject;

	[SerializeField]
	private CanvasGroup viewCanvas;

	public static SettingViewController Instance;
	private bool didCloseSetting;
	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		ViewWillAppear();
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
	}

	public void ViewWillAppear()
	{
		viewCanvas.alpha = 1;
		// Stays true for the 0.3s shadow fade, so CloseView is ignored until the popup has fully
		// appeared.
		didCloseSetting = true;
		BackgroundShadow.DOFade(0.8f,0.3f).OnComplete(() =>{
			didCloseSetting = false;
			settingViewAppearAnimationObject.SetActive(false);
		});
		// Switching the object off first turns the later SetActive(true) into a real enable even
		// when the object was already active.
		settingViewAppearAnimationObject.SetActive(false);
		settingViewDisppearAnimationObject.SetActive(false);
		settingViewAppearAnimationObject.SetActive(true);
	}

	public void ViewWillDisappear()
	{
		// Deactivating here means the next activation runs OnEnable again, which replays the
		// appear sequence.
		BackgroundShadow.DOFade(0,0.3f).OnComplete(() => {
			settingViewDisppearAnimationObject.SetActive(false);
			gameObject.SetActive(false);
		});
		viewCanvas.DOFade(0,0.3f);
		settingViewAppearAnimationObject.SetActive(false);
		settingViewDisppearAnimationObject.SetActive(false);
		settingViewDisppearAnimationObject.SetActive(true);
	}

	public void CloseView()
	{
		if (didCloseSetting)
		{
			return;
		}
		didCloseSetting = true;
		SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
		ViewWillDisappear();
	}
}
