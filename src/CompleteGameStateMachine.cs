/*
 * Game-complete state that forwards dictionary taps to its view controller when that controller
 * implements IDic, and ignores Back.
 */
using UnityEngine;

public class CompleteGameStateMachine : UISceneStateMachine, IDic, IBack {
	public CompleteGameStateMachine() {
		type = SceneType.GameComplete;
		viewController = SingleInstance <CompleteLevelViewController>.Instance;
	}

	public void OnDictionaryBtnTap() {
		if (viewController is IDic) {
			((IDic) viewController).OnDictionaryBtnTap();
		}
	}
	public void OnBackBtnTap() {
		
	}
}
