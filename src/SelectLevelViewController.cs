/*
 * Fades the level selection canvas in and out as a view controller delegate and exposes a static
 * Instance. Unlike chapter selection, appearing shows the background canvas and the fade-in has no
 * delay.
 */
using UnityEngine;
using DG.Tweening;

public class SelectLevelViewController : MonoBehaviour,IViewControllerDelegate {
    public static SelectLevelViewController Instance;
    public System.Action onViewWillAppear;
    public System.Action onViewWillDisAppear;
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
    }

    public void ViewWillAppear()
    {
        ApplicationSceneManager.Instance.ShowBackgroundCanvas();
        FadeInCanvasGroup();
        // Fired at the start of the fade, not after it.
        if(onViewWillAppear != null)
            onViewWillAppear();
    }

    public void ViewWillDisappear()
    {
        FadeOutCanvasGroup();
        if (onViewWillDisAppear != null)
            onViewWillDisAppear();
    }

     void FadeOutCanvasGroup()
    {
        // sortingOrder drops to 0 and the canvas is deactivated only once the fade finishes.
        ViewCanvasGroup.DOFade(0, fadeOutDuration).OnComplete(()=>{
            canvas.sortingOrder = 0;
            CanvasObject.SetActive(false);
        });
    }

    void FadeInCanvasGroup()
    {
        ViewCanvasGroup.DOFade(1, fadeInDuration).OnComplete(()=>{
            canvas.sortingOrder = 1;
        });
    }
}
