/*
 * Shows a dimming shadow behind a pop-up and closes it. Enabling fades the shadow to alpha 0.8 and
 * restarts the appear animation object. CloseView fades the shadow to 0, plays the disappear
 * animation object and deactivates this object once the fade ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GUIShadowViewController : MonoBehaviour, ICloseView
{

    [SerializeField]
    Image BackgroundShadow;

    [SerializeField]
    GameObject settingViewAppearAnimationObject;

    [SerializeField]
    GameObject settingViewDisppearAnimationObject;

    void OnEnable()
    {
        BackgroundShadow.DOFade(0.8f, 0.5f);
        settingViewAppearAnimationObject.SetActive(false);
        settingViewDisppearAnimationObject.SetActive(false);
        // Both animation objects are turned off before one is turned on, so its OnEnable runs
        // again even if it was already active.
        settingViewAppearAnimationObject.SetActive(true);
    }

    public void CloseView()
    {
        BackgroundShadow.DOFade(0, 0.5f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });

        settingViewAppearAnimationObject.SetActive(false);
        settingViewDisppearAnimationObject.SetActive(false);
        settingViewDisppearAnimationObject.SetActive(true);

    }

}
