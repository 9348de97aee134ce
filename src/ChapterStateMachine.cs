/*
 * Chapter-select state: Next shows its view at once instead of after the base delay, and Back
 * returns to the home scene.
 */
using UnityEngine;

public class ChapterStateMachine : UISceneStateMachine, IBack {
	public ChapterStateMachine() {
		type = SceneType.ChapterSelect;
		this.viewController = SelectChapterViewController.Instance;
	}

	public override void Next() {

		viewController.ViewWillAppear();
	}
	public void OnBackBtnTap() {
		ApplicationSceneManager.Instance.SwitchToHomeScene();
	}
}
