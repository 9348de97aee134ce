/*
 * Reports a guide of type guideViewType as presented on enable and dismissed on disable, and by
 * default hides the foreground popup while the guide is enabled, showing it again on disable.
 */
using UnityEngine;

public class GuideViewScript : MonoBehaviour
{

    [SerializeField]
    string guideViewType;

    public bool HidePopViewOnEnable = true;
    public bool ShowPopViewOnDisable = true;

    void OnEnable()
    {
        SingleInstance<GuideViewController>.Instance.GuideViewPresent(guideViewType);
        if (HidePopViewOnEnable)
        {
            SingleInstance<UIViewController>.Instance.HideForegroundPopView();
        }
    }

    void OnDisable()
    {
        SingleInstance<GuideViewController>.Instance.GuideViewDismiss(guideViewType);
        if (ShowPopViewOnDisable)
        {
            SingleInstance<UIViewController>.Instance.ShowForegroundPopView();
        }
    }
}
