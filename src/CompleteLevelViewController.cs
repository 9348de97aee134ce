/*
 * Drives the level-complete screen's show and hide transitions and opens the main dictionary from
 * its button. ViewWillAppear shows the shared background canvas and fades this view's canvas group
 * in, raising it to sorting order 1 when done. ViewWillDisappear fades the group out, drops the
 * order to 0 and deactivates the canvas object. Both raise their listener actions right away,
 * without waiting for the fade.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CompleteLevelViewController : SingleInstance<CompleteLevelViewController>, IViewControllerDelegate, IDic
{
    public Action onViewWillAppear;
    public Action onViewWillDisAppear;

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

    public void ViewWillAppear()
    {
        ApplicationSceneManager.Instance.ShowBackgroundCanvas();
        FadeInCanvasGroup();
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

    public void OnDictionaryBtnTap()
    {
        UIViewController.Instance.OpenMainDictionary();
    }

    void FadeOutCanvasGroup()
    {
        ViewCanvasGroup.DOFade(0, fadeOutDuration).OnComplete(() =>
        {
            // Sorting order and deactivation change only after the 0.5-second fade completes, so
            // the outgoing view is still drawn while it fades.
            canvas.sortingOrder = 0;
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
