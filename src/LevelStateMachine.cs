/*
 * Level-select state with its view controller; Back returns to chapter selection.
 */
using UnityEngine;

public class LevelStateMachine : UISceneStateMachine, IBack
{
	public LevelStateMachine() {
		type = SceneType.LevelSelect;
		this.viewController = SelectLevelViewController.Instance;
	}

	public void OnBackBtnTap() {
		ApplicationSceneManager.Instance.SwitchToSelectChapterScene();
	}
}
