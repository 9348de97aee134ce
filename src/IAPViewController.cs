/*
 * Runs the in-app purchase pop-up. Each enable resets its flags and restarts the appear animation.
 * It also sizes the content for the normal or need-more-coins layout, moves the nested content
 * back to the origin, registers itself on UIViewController's presenting stack and turns on
 * vertical scrolling after 0.4 seconds. Closing, directly or after a successful purchase, plays
 * the disappear animation, removes the view from the stack and deactivates it after 0.5 seconds.
 * At that point it offers the reward-video panel if nothing was bought and a video is ready.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using EVVOTEC.InAppPurchase;

public class IAPViewController : SingleInstance<IAPViewController>, IPopupView
{

    private bool didBuyStaff;
    private bool didClickClose;
    /// <summary>
    /// Static and read on every enable: false shows the need-more-coins message and shortens the
    /// content by 100, from 1400 to 1300.
    /// </summary>
    public static bool showNormalView = true;

    [SerializeField]
    private GameObject AppearController;

    [SerializeField]
    private GameObject DisappearController;

    [SerializeField]
    private GameObject needMoreCoinMsg;

    [SerializeField]
    private GameObject onSale;

    [SerializeField]
    private RectTransform View;

    [SerializeField]
    private RectTransform contentView;

    [SerializeField]
    private RectTransform nestContentView;

    [SerializeField]
    private ScrollRect scrollRect;

    private void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        didClickClose = false;
        didBuyStaff = false;
        AppearController.SetActive(false);
        DisappearController.SetActive(false);
        AppearController.SetActive(true);

        SetupView();

        nestContentView.anchoredPosition = Vector2.zero;

        UIViewController.Instance.PushViewToPresendingStack(gameObject);

        // Scrolling is turned on 0.4 seconds after enable; CloseView turns it off again.
        Invoke("enableScrollRect", 0.4f);
    }


    private void OnDisable()
    {
        AppearController.SetActive(false);
        DisappearController.SetActive(false);
    }

    void enableScrollRect()
    {
        scrollRect.vertical = true;
    }

    void SetupView()
    {
        float originContentWidth = 910;
        float originContentHeight = 1400;

        float offsetHeight = 0;
        if (!showNormalView)
        {
            offsetHeight = -100;
            needMoreCoinMsg.SetActive(true);
        }
        else
        {
            needMoreCoinMsg.SetActive(false);
        }

        if (UIViewController.Instance.displayedOnsaleThisLaunch)
        {
            onSale.SetActive(true);

        }else
        {
            onSale.SetActive(false);
        }

        contentView.sizeDelta = new Vector2(originContentWidth, originContentHeight + offsetHeight);
    }

    public void Buy(int purchaseId)
    {
        // Removed before it is added, so repeated purchases keep a single handler.
        GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent -= OnPurchaseSuccess;
        GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent += OnPurchaseSuccess;
        GUIIAPHandler.Instance.BuyItem(purchaseId);
    }

    void OnPurchaseSuccess()
    {
        didBuyStaff = true;
        CloseView();
    }

    public void CloseView()
    {
        // didClickClose lets CloseView run once per enable, so a purchase success that arrives
        // after a close does not replay the animation or pop the stack twice.
        if (didClickClose)
        {
            return;
        }
        scrollRect.vertical = false;
        didClickClose = true;
        AppearController.SetActive(false);
        DisappearController.SetActive(false);
        DisappearController.SetActive(true);

        UIViewController.Instance.PopPresendingViewMatchGameObject(gameObject);
        Invoke("DeactiveGameobject", 0.5f);

    }

    void DeactiveGameobject()
    {
        // Runs 0.5 seconds after CloseView; the reward-video offer appears only when the view
        // closed without a purchase and AdController reports a ready video.
        if ((!didBuyStaff) && (AdController.Instance.rewardVideoReady))
        {
            GuideViewController.Instance.ShowRewardVideoPanel();
        }
        gameObject.SetActive(false);
    }
}
