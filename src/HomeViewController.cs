/*
 * Drives the home screen's transitions. Appearing fades its canvas group in, hides the shared
 * background canvas and restarts every object in waitForPresentObjects. Disappearing fades the
 * group out and, once the fade ends, drops the sorting order, deactivates those objects, clears
 * the alpha of the first one's Image and deactivates the canvas. Start asks UIViewController to
 * try its launch pop-up half a second later.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HomeViewController : SingleInstance<HomeViewController>, IViewControllerDelegate
{
    public Action onViewWillAppear;
    public Action onViewWillDisAppear;

    [SerializeField]
    private GameObject[] waitForPresentObjects;

    [SerializeField]
    private CanvasGroup ViewCanvasGroup;

    [SerializeField]
    private GameObject CanvasObject;

    [SerializeField]
    private Canvas canvas;

    float fadeOutDuration = 0.5f;
    float fadeInDuration = 0.5f;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        // Invoke looks the method up by name on UIViewController, so this string must match that
        // method exactly.
        UIViewController.Instance.Invoke("TryShowPopupViewOnLaunch", 0.5f);
	}

    public void ViewWillAppear()
    {
        FadeInCanvasGroup();
        ApplicationSceneManager.Instance.HideBackgroundCanvas();
        EnableAllWaitForPresentObjects();
        if (onViewWillAppear != null)
        {
            onViewWillAppear();
        }
    }

    public void ViewWillDisappear()
    {
        FadeOutCanvasGroup();
        if (onViewWillDisAppear != null)
        {
            onViewWillDisAppear();
        }
    }

    void EnableAllWaitForPresentObjects()
    {
        foreach (GameObject obj in waitForPresentObjects)
        {
            // Each object is switched off and then on so its own enable logic runs again on every
            // appearance.
            obj.SetActive(false);
            obj.SetActive(true);
        }
    }

    void DisableAllWaitForPresentObjects()
    {
        foreach (GameObject obj in waitForPresentObjects)
        {
            obj.SetActive(false);
        }
    }

    void ResetCanvasGroupAlpha()
    {
        ViewCanvasGroup.alpha = 1f;
    }

    void FadeOutCanvasGroup()
    {
        ViewCanvasGroup.DOFade(0, fadeOutDuration).OnComplete(() =>
        {
            canvas.sortingOrder = 0;
            DisableAllWaitForPresentObjects();
            // Needs waitForPresentObjects to hold at least one element with an Image component;
            // its alpha is set to 0 so the image is transparent the next time it is enabled.
            Image backGroundImage = waitForPresentObjects[0].GetComponent<Image>();
            Color color = backGroundImage.color;
            color.a = 0f;
            backGroundImage.color = color;
            CanvasObject.SetActive(false);
        });
    }

    void FadeInCanvasGroup()
    {
        ViewCanvasGroup.DOFade(1, fadeInDuration).OnComplete(() =>
                                                             {
                                                                 canvas.sortingOrder = 1;
                                                             });
    }
}
