/*
 * Purchase-screen state that sets only its scene type and ignores Back.
 */
using UnityEngine;

public class IAPStateMachine : UISceneStateMachine, IBack
{
	public IAPStateMachine() {
		type = SceneType.IAP;
	}

	public void OnBackBtnTap() {
		
	}
}
