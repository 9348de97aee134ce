/*
 * Fades the chapter selection canvas in and out as a view controller delegate and exposes a static
 * Instance. Appearing hides the background canvas. Disappearing deactivates the canvas object once
 * the fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectChapterViewController : MonoBehaviour,IViewControllerDelegate
{
    public Sprite[] chapterbgSprites;
	public GameObject wordSetPrefab;
	public GameObject chapterSelectPrefab;
    public System.Action onViewWillAppear;
    public System.Action onViewWillDisAppear;
    public static SelectChapterViewController Instance;
    [SerializeField]
    private CanvasGroup ViewCanvasGroup;
    [SerializeField]
    private GameObject CanvasObject;
    [SerializeField]
    private Canvas canvas;
    float fadeOutDuration = 0.5f;
    float fadeInDuration = 0.5f;

    void Awake()
    {
        Instance = this;
        // Turns the canvas object off two seconds after Awake, regardless of whether the view has
        // appeared.
        Invoke("HideChapterSelectCanvas", 2f);
    }

    void HideChapterSelectCanvas()
    {
        CanvasObject.SetActive(false);
    }

    public void ViewWillAppear()
    {
        ApplicationSceneManager.Instance.HideBackgroundCanvas();
        FadeInCanvasGroup();
        // The callbacks fire immediately, before the fade has finished.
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

    void FadeOutCanvasGroup()
    {
        // The canvas is deactivated only inside the completion callback, so it stays visible for
        // the whole 0.5s fade.
        ViewCanvasGroup.DOFade(0, fadeOutDuration).OnComplete(()=>{
            canvas.sortingOrder = 0;
            CanvasObject.SetActive(false);
        });
    }

    void FadeInCanvasGroup()
    {
        // Waits 0.1s before fading in, and raises sortingOrder to 1 only after the fade completes.
        ViewCanvasGroup.DOFade(1, fadeInDuration).SetDelay(0.1f).OnComplete(()=>{
            canvas.sortingOrder = 1;
        });
    }
}
