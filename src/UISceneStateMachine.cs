/*
 * Base for scene states. LeaveTo hides the current view, records the target and enters it with
 * this state as its source. The default Next calls ViewWillAppear 0.1 s later through Unity's
 * Invoke, so viewController must be a MonoBehaviour.
 */
using UnityEngine;


public class UISceneStateMachine {
    public IViewControllerDelegate viewController;
    public SceneType type;

    public UISceneStateMachine FromState;
    public UISceneStateMachine ToState;

    public UISceneStateMachine() {
    }

    public virtual void EnterFrom(UISceneStateMachine fromState) {
        FromState = fromState;
        Next();
    }


    public virtual void Next() {

        ((MonoBehaviour) viewController).Invoke("ViewWillAppear", 0.1f);
    }

    public virtual void LeaveTo(UISceneStateMachine toState) {
        viewController.ViewWillDisappear();
        ToState = toState;
        toState.EnterFrom(this);
    }
}
