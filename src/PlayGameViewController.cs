/*
 * Drives the play screen's show and hide transitions. Appearing shows the shared background canvas
 * and fades in, raising the sorting order to 1 afterwards. Disappearing fades out, then resets the
 * order to 0 and deactivates the canvas object. Its buttons open the main or bonus-word dictionary
 * through UIViewController, and Shuffle forwards to whatever handler has been assigned to
 * handleShuffleEvent.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayGameViewController : SingleInstance<PlayGameViewController>, IViewControllerDelegate, IDic, IBonusWords
{
    public Action onViewWillAppear;
    public Action onViewWillDisAppear;

    [SerializeField]
    private CanvasGroup ViewCanvasGroup;

    [SerializeField]
    private GameObject CanvasObject;

    [SerializeField]
    private Canvas canvas;

    /// <summary>
    /// A single delegate slot; Shuffle does nothing while it is null.
    /// </summary>
    public Action handleShuffleEvent;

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

    public void OnBonusWordBtnTap()
    {
        UIViewController.Instance.OpenBonusWordDictionary();
    }

    void FadeOutCanvasGroup()
    {
        // The order drops to 0 and the canvas deactivates only after the 0.5-second fade, so the
        // view stays drawn while fading.
        ViewCanvasGroup.DOFade(0, fadeOutDuration).OnComplete(()=> {
            canvas.sortingOrder = 0;
            CanvasObject.SetActive(false);
        });
    }

    void FadeInCanvasGroup()
    {
        ViewCanvasGroup.DOFade(1, fadeInDuration).OnComplete(()=> {
            canvas.sortingOrder = 1;
        });
    }

    public void Shuffle()
    {
        if (handleShuffleEvent != null)
        {
            handleShuffleEvent();
        }
    }
}
