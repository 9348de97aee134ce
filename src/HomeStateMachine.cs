/*
 * Home state: Back quits the application unless a scene change is in progress, and the invite tap
 * does nothing.
 */
using UnityEngine;

public class HomeStateMachine : UISceneStateMachine, IInvite, IBack
{
	public HomeStateMachine() {
		type = SceneType.Home;
		viewController = SingleInstance <HomeViewController>.Instance;
	}

	public void OnInviteBtnTap() {
		
	}

	public void OnBackBtnTap() {
		if (ApplicationSceneManager.Instance.isChangingScene) {
			return;
		}
		Application.Quit();
	}
}
