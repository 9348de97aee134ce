/*
 * Registers its GameObject on the UIViewController presenting stack while enabled and removes that
 * entry on disable; CloseView does nothing.
 */
using UnityEngine;

public class GuiPopStackView : MonoBehaviour, IPopupView
{

    private void OnEnable()
    {
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(this.gameObject);
    }

    private void OnDisable()
    {
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(this.gameObject);
    }

    public void CloseView()
    {

    }
}
