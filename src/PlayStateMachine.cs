/*
 * Gameplay state that routes the play screen's buttons. Back notifies GUIEventHandler before
 * switching home. Dictionary and bonus-word taps reach the view controller only if it implements
 * those interfaces. Hint and shuffle call LetterGridLayout and PlayGameViewController directly.
 */
using UnityEngine;

public class PlayStateMachine : UISceneStateMachine, IBack, IDic, IHint, IBonusWords, IShuffle {
	public PlayStateMachine() {
		type = SceneType.GamePlay;
		viewController = SingleInstance <PlayGameViewController>.Instance;
	}

	public void OnBackBtnTap() {
		SingleInstance <GUIEventHandler>.Instance.ExitPlayGameView();
		ApplicationSceneManager.Instance.SwitchToHomeScene();
	}

	public void OnDictionaryBtnTap() {
		if (viewController is IDic) {
			((IDic) viewController).OnDictionaryBtnTap();
		}
	}

	public void OnBonusWordBtnTap() {
		if (viewController is IBonusWords) {
			((IBonusWords) viewController).OnBonusWordBtnTap();
		}
	}

	public void OnHintBtnTap() {
		SingleInstance <LetterGridLayout>.Instance.RandomRevealOneLetter();
	}

	public void OnShuffleBtnTap() {
        SingleInstance <PlayGameViewController>.Instance.Shuffle();
	}
}
