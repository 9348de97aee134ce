/*
 * Drives the HUD. It animates shared buttons in and out when the presenting scene changes, keeps a
 * popup stack whose top alone stays on the UI layer and clickable, and opens the daily reward and
 * on-sale popups from GameConfig rules and a persisted counter. PrepareForView is subscribed in
 * Awake, and the guide, rate, ad and level-start events are subscribed in Start. A single
 * buttonCanResponse flag gates most handlers. It also runs a screenshot-then-email flow, a coin
 * fly-to-target effect and the bottom panel's layout around a banner ad.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;
using System;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;
using Easy.Dev;
using DG.Tweening;
using GUIToolkit;

// The UIViewController provides all the necesarry UIViews. If is responsible for providing instantiating and activating screens
// It also provides a Back stack so it can navigate backwards through the ui flow
// All public methods of this class are accessable through buttons. Although these methods could get called any time

public class UIViewController : SingleInstance<UIViewController> {
    /// <summary>
    /// Set true by ShowOnSaleView and never cleared here, so it records whether the on-sale view
    /// appeared during this run.
    /// </summary>
    public bool displayedOnsaleThisLaunch;
    /// <summary>
    /// Indexed by the numbers in ButtonIndexArrayForScene. Slots 4 and 5 get guide canvases, and
    /// slot 6 is the bonus word button, which is handled outside the per-scene lists. GamePlay
    /// lists index 7, so the array needs at least eight entries.
    /// </summary>
    [SerializeField]
    UIViewAnimatableButton[] ButtonAnimationController;

    /// <summary>
    /// Holds one row per SceneType, cast to int, filled by SetButtonArray; each row lists the
    /// button indices shown in that scene.
    /// </summary>
    int[][] ButtonIndexArrayForScene;

    /// <summary>
    /// Raised when the popup stack becomes empty, and also whenever the top popup is hidden.
    /// </summary>
    public  System.Action  onPopupViewClear;

    /// <summary>
    /// Raised when the stack is non-empty after a change, and when a hidden top popup is shown
    /// again.
    /// </summary>
    public  System.Action  onPopupViewOnScreen;

    [SerializeField]
    GameObject dailyRewardPanel;
    [SerializeField]
    GameObject onSaleViewObject;
    [SerializeField]
    GameObject simpleDictionary;
    [SerializeField]
    GameObject settingPage;
    [SerializeField]
    GameObject IAPPage;
    [SerializeField]
    GameObject MainDictionaryPage;
    [SerializeField]
    GameObject BonusWordDictionaryPage;
    [SerializeField]
    GameObject rateView;

    /// <summary>
    /// Chooses which of the two popup events to raise from the stack count after a push or pop.
    /// </summary>
    private void onPopupViewNumbersChange()
    {
        if(currentPresendingViewStack.Count > 0)
        {
            if(onPopupViewOnScreen != null)
                onPopupViewOnScreen();
        } 
        else
        {
            if(onPopupViewClear != null)
                onPopupViewClear();
        }
    }

    private void Awake()
    {
        // SetButtonArray must run before the subscription, since PrepareForView indexes its rows.
        Instance = this;
        SetButtonArray();
        ApplicationSceneManager.Instance.onPresentingSceneChange += PrepareForView;
    }

    void Start()
    {
        SingleInstance<GUIEventHandler>.Instance.onRateViewDisplay += DisplayRateView;
        SingleInstance<GUIEventHandler>.Instance.onEnterPlayGameView += OnSalePopupCheckOnLevelStart;

        SingleInstance<GUIEventHandler>.Instance.onBannerADAboutToShow += handleBannerAdLayout;
        SingleInstance<GUIEventHandler>.Instance.onUserBuyRemoveAd += handleBannerAdLayout;
        // Banner layout waits until GameConfig is Ready; the layoutBottomViewRect call at the end
        // of Start gives an immediate first pass.
        StartCoroutine(handleBannerAdLayoutCor());

        // Each guide event gets two handlers: one raises buttons 4 and 5 above the ShuffleHint
        // guide, and the other locks the buttons while any guide shows.
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += OnShuffleHintGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += OnShuffleHintGuideViewDismiss;

        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
        layoutBottomViewRect();

        SingleInstance<GUIEventHandler>.Instance.testOnAdHeightChange += test_ADHeight_change;
    }

    IEnumerator handleBannerAdLayoutCor() {
        // Polls once per frame with no timeout.
        while (!SingleInstance<GameConfig>.Instance.Ready) {
            yield return null;
        }
        handleBannerAdLayout();
    }
   

    /// <summary>
    /// On a new day the daily reward opens after one second and the on-sale check is skipped;
    /// otherwise the on-sale check runs after one second. Invoke looks methods up by name, so
    /// renaming either target silently stops it.
    /// </summary>
    public void TryShowPopupViewOnLaunch() {
        if (SingleInstance<GUI.GuiDateTime.GUIDateTime>.Instance.isNewDay) {
            Invoke("ShowDailyReward", 1.0f);
        } else {
            Invoke("OnSalePopupCheckOnLaunch", 1.0f);
        }
    }
         
    /// <summary>
    /// Predicts whether a launch popup will appear, using the same day, hour and probability rules
    /// as OnSalePopupCheckOnLaunch. Its random roll is separate from that method's roll, so a true
    /// result here does not ensure the later check also passes.
    /// </summary>
    public bool isPopupViewAboutToShow() {
        if (SingleInstance<GUI.GuiDateTime.GUIDateTime>.Instance.isNewDay)
            return true;
        DateTime now = DateTime.Now;
        for (int i = 0; i < SingleInstance<GameConfig>.Instance.PopupInLaunch.Length; i++) {
            var showConfig = SingleInstance<GameConfig>.Instance.PopupInLaunch[i];

            bool isMatchDay = false;
            bool isMatchTimeSpan = false;
            bool isMatchProb = false;

            for (int j = 0; j < showConfig.days.Length; j++) {
                // Config days run from 1 = Monday to 7 = Sunday, through dayOfWeekIndex.
                if (dayOfWeekIndex(now.DayOfWeek) == showConfig.days[j]) {
                    isMatchDay = true;
                    break;
                }
            }
            if (!isMatchDay)
                continue;
            // The hour window is half-open: timespan {9, 21} matches 9:00 through 20:59.
            if (now.Hour >= showConfig.timespan[0] && now.Hour < showConfig.timespan[1]) {
                isMatchTimeSpan = true;
            }

            if (!isMatchTimeSpan)
                continue;

            // Range(0, 1000) yields 0..999. With prob 0.3 the test passes for 0..300, about 301 of
            // 1000 values, and prob 0 still passes on 0.
            int randNumber = UnityEngine.Random.Range(0, 1000);
            if (randNumber <= showConfig.prob * 1000.0f) {
                isMatchProb = true;
            }
            if (!isMatchProb)
                continue;
            // lets roll
            return true;
        }
        return false;
    }

    /// <summary>
    /// Converts .NET DayOfWeek, where Sunday is 0, to a Monday-first scale: Monday to Saturday keep
    /// 1 to 6 and Sunday becomes 7.
    /// </summary>
    private int dayOfWeekIndex(DayOfWeek dow) {
        if (dow == DayOfWeek.Sunday)
            return 7;
        return (int)dow;
    }

    private void ShowDailyReward() {
        if (dailyRewardPanel != null) {
            dailyRewardPanel.SetActive(true);
        }
    }

    private void OnSalePopupCheckOnLaunch() {
        // Nothing opens once ads are turned off for good.
        if (SingleInstance<AdController>.Instance.DontShowADEveryAgain)
            return;
        DateTime now = DateTime.Now;
        // The first entry that passes the day, hour and roll tests opens the view and ends the
        // scan. Every earlier entry whose day and hour matched got its own roll, so several
        // matching entries raise the chance.
        for (int i = 0; i < SingleInstance<GameConfig>.Instance.PopupInLaunch.Length; i++) {
            var showConfig = SingleInstance<GameConfig>.Instance.PopupInLaunch[i];

            bool isMatchDay = false;
            bool isMatchTimeSpan = false;
            bool isMatchProb = false;

            for (int j = 0; j < showConfig.days.Length; j++) {
                if (dayOfWeekIndex(now.DayOfWeek) == showConfig.days[j]) {
                    isMatchDay = true;
                    break;
                }
            }
            if (!isMatchDay)
                continue;
            if (now.Hour >= showConfig.timespan[0] && now.Hour < showConfig.timespan[1]) {
                isMatchTimeSpan = true;
            }
            if (!isMatchTimeSpan)
                continue;

            int randNumber = UnityEngine.Random.Range(0, 1000);
            if (randNumber <= showConfig.prob * 1000.0f) {
                isMatchProb = true;
            }
            if (!isMatchProb)
                continue;
            // lets roll
            ShowOnSaleView();
            break;
        }
    }

    /// <summary>
    /// Persisted count of consecutive level starts with a coin balance below
    /// PopupInGame.CoinsLessThan; PlayerPrefs keeps it across app restarts.
    /// </summary>
    int lastXLevels {
        get {
            return PlayerPrefs.GetInt("lastxLevelLessThanParticularValue", 0);
        }
        set {
            PlayerPrefs.SetInt("lastxLevelLessThanParticularValue", value);
        }
    }

    /// <summary>
    /// Runs on every entry to the play view. Example with LastXLevels {3, 6}: counts 3 and 6 open
    /// the on-sale view after 0.2 s, and counts 4 and 5 stop at 6. A count of 7 or more opens
    /// nothing until a balance at or above the threshold resets the count. The scan stops at the
    /// first entry above the count, so entries must be ascending for later ones to be reached.
    /// </summary>
    private void OnSalePopupCheckOnLevelStart() {
        if (SingleInstance<GameData>.Instance.CoinBalance >= SingleInstance<GameConfig>.Instance.PopupInGame.CoinsLessThan)
        {
            lastXLevels = 0;
        }else{            
            lastXLevels++;
            for (int i = 0; i < SingleInstance<GameConfig>.Instance.PopupInGame.LastXLevels.Length; i++)
            {
                if(lastXLevels < SingleInstance<GameConfig>.Instance.PopupInGame.LastXLevels[i])
                {
                    break;
                }else if(lastXLevels == SingleInstance<GameConfig>.Instance.PopupInGame.LastXLevels[i])
                {
                    this.Invoke("ShowOnSaleView", 0.2f);
                    break;
                }else if(lastXLevels > SingleInstance<GameConfig>.Instance.PopupInGame.LastXLevels[i])
                {
                    continue;
                }
                    
            }    
        }
    }

    /// <summary>
    /// Also reached by name through Invoke from the level-start check.
    /// </summary>
    void ShowOnSaleView()
    {
        if (SingleInstance<AdController>.Instance.DontShowADEveryAgain)
            return;
        displayedOnsaleThisLaunch = true;
        if (onSaleViewObject != null)
            onSaleViewObject.SetActive(true);
    }

    /// <summary>
    /// Rows are indexed by (int)SceneType, so every SceneType passed to PrepareForView needs a row
    /// here and a value below 7. Button 6 is in no row and is managed separately.
    /// </summary>
    private void SetButtonArray()
    {
        ButtonIndexArrayForScene = new int[7][];

        ButtonIndexArrayForScene[(int)SceneType.Home] = new int[] { 0, 1, 3 };
        ButtonIndexArrayForScene[(int)SceneType.GamePlay] = new int[] { 1, 2, 3, 4, 5, 7 };
        ButtonIndexArrayForScene[(int)SceneType.GameComplete] = new int[] { 1, 2, 3 };
        ButtonIndexArrayForScene[(int)SceneType.LevelSelect] = new int[] { 1, 2, 3 };
        ButtonIndexArrayForScene[(int)SceneType.ChapterSelect] = new int[] { 1, 2, 3 };
        ButtonIndexArrayForScene[(int)SceneType.IAP] = new int[] { 0, 1, 2, 3 };
        ButtonIndexArrayForScene[(int)SceneType.Undefined] = new int[0];
    }


    #region ButtonTransitionManager

    /// <summary>
    /// Compares the two scenes' button lists: buttons only in the source evacuate, buttons only in
    /// the destination enter, and shared ones stay put. Example, Home {0,1,3} to GamePlay: button 0
    /// leaves, buttons 2, 4, 5 and 7 enter, and buttons 1 and 3 are untouched.
    /// </summary>
    public void PrepareForView(SceneType sourceViewType, SceneType destinationViewType)
    {
        List<int> sourceViewButtons = new List<int>();

        foreach (var tem in ButtonIndexArrayForScene[(int)sourceViewType])
        {
            sourceViewButtons.Add(tem);
        }

        List<int> destinationViewButtons = new List<int>();

        foreach (var tem in ButtonIndexArrayForScene[(int)destinationViewType])
        {
            destinationViewButtons.Add(tem);
        }

        for (int i = 0; i < sourceViewButtons.Count; i++)
        {
            if (destinationViewButtons.Contains(sourceViewButtons[i]))
                continue;
            ButtonAnimationController[sourceViewButtons[i]].Evacuate();
        }

        for (int i = 0; i < destinationViewButtons.Count; i++)
        {
            if (sourceViewButtons.Contains(destinationViewButtons[i]))
                continue;
            ButtonAnimationController[destinationViewButtons[i]].Enter();
        }

        // The bonus word button stays through moves between GamePlay and GameComplete in either
        // direction; leaving either scene for any other scene hides it.
        if (ButtonAnimationController[6].didEnter)
        {
            if (sourceViewType == SceneType.GamePlay && destinationViewType != SceneType.GameComplete)
                HideBonusWordBtn();
            else if (sourceViewType == SceneType.GameComplete && destinationViewType != SceneType.GamePlay)
                HideBonusWordBtn();
        }
        // It enters on GamePlay only when the current level's order equals UnlockLevel.
        if (destinationViewType == SceneType.GamePlay &&
            !ButtonAnimationController[6].didEnter &&
            SingleInstance<GameInfoHolder>.Instance.currentLevel.order == SingleInstance<GameData>.Instance.UnlockLevel)
            ButtonAnimationController[6].Enter();
    }
    #endregion

    #region ButtonControlManager

    public void PointerDown()
    {
    }

    public void PointerUp()
    {
    }

    public void PointerClick()
    {
    }

    #endregion

    #region PopupView

    /// <summary>
    /// Parallel stacks that are pushed and popped together, so their tops refer to the same popup.
    /// </summary>
    public Stack<IPopupView> currentPresendingViewStack = new Stack<IPopupView>();
    public Stack<GameObject> currentPresendingViewObjectStack = new Stack<GameObject>();

    public void HideForegroundPopView()
    {
        if (currentPresendingViewObjectStack.Count > 0)
        {
            // Layer 8 is treated as hidden, and disabling the raycaster also stops the popup
            // taking clicks. onPopupViewClear fires here even though the stack is not empty.
            currentPresendingViewObjectStack.Peek().layer = 8; //hidden layer
            if (currentPresendingViewObjectStack.Peek().GetComponent<GraphicRaycaster>() != null)
                currentPresendingViewObjectStack.Peek().GetComponent<GraphicRaycaster>().enabled = false;
            if(onPopupViewClear != null)
                onPopupViewClear();
        }
    }

    public void ShowForegroundPopView()
    {
        if (currentPresendingViewObjectStack.Count > 0)
        {
            // Layer 5 is Unity's built-in UI layer.
            currentPresendingViewObjectStack.Peek().layer = 5;
            if (currentPresendingViewObjectStack.Peek().GetComponent<GraphicRaycaster>() != null)
                currentPresendingViewObjectStack.Peek().GetComponent<GraphicRaycaster>().enabled = true;
            if(onPopupViewOnScreen != null)
                onPopupViewOnScreen();
        }
    }

    /// <summary>
    /// Pushs the view to presending stack.
    /// </summary>
    /// <param name="go">Go.</param>
    public void PushViewToPresendingStack(GameObject go)
    {
        // The previous top is hidden before the IPopupView check. A go without IPopupView is
        // therefore not pushed, but it still leaves the old top hidden until a later pop shows it.
        if (currentPresendingViewObjectStack.Count > 0)
        {
            HideForegroundPopView();
        }

        IPopupView pv = go.GetComponent<IPopupView>();
        if (pv != null)
        {
            currentPresendingViewStack.Push(pv);
            currentPresendingViewObjectStack.Push(go);
        }

        // After a successful push, listeners see onPopupViewClear from the hide, then
        // onPopupViewOnScreen from here.
        onPopupViewNumbersChange();
    }

    /// <summary>
    /// Pop the current view that presending
    /// </summary>
    public void PopViewFromPresendingStack()
    {
        // CloseView is called on the popped view. On an empty stack nothing is reshown and
        // onPopupViewClear fires.
        if (currentPresendingViewStack.Count > 0)
        {
            currentPresendingViewStack.Pop().CloseView();
            currentPresendingViewObjectStack.Pop();
        }
        ShowForegroundPopView();
        onPopupViewNumbersChange();
    }

    /// <summary>
    /// Closes go only if its IPopupView is the current top, compared by reference. Otherwise
    /// nothing is popped, but the top is still reshown and the events still fire.
    /// </summary>
    public void PopPresendingViewMatchGameObject(GameObject go)
    {
        if (currentPresendingViewStack.Count <= 0)
            return;
        IPopupView pv = go.GetComponent<IPopupView>();
        if(pv != null)
        {
            IPopupView cpv = currentPresendingViewStack.Peek();
            if (cpv == pv)
            {
                currentPresendingViewStack.Pop().CloseView();
                currentPresendingViewObjectStack.Pop();
            }
        }
        ShowForegroundPopView();
        onPopupViewNumbersChange();
    }

    #endregion

    /// <summary>
    /// Unlike the other handlers, this one casts without an is check, so the presenting scene must
    /// implement IBack.
    /// </summary>
    public void GoBack()
    {
        if (!buttonCanResponse)
            return;
        ((IBack)ApplicationSceneManager.Instance.PresentingSceneFSM).OnBackBtnTap();
    }

    // Called from the Home screen

    public void OpenSettingPage()
    {
        if (!buttonCanResponse)
            return;
        if (settingPage != null)
            settingPage.SetActive(true);
    }

    /// <summary>
    /// showNormalView is set before the page is activated; ShowIAPViewOnCoinNotEnough sets it false
    /// instead.
    /// </summary>
    public void OpenIAP()
    {
        if (!buttonCanResponse)
            return;
        if (IAPPage != null) {
            IAPViewController.showNormalView = true;
            IAPPage.SetActive(true);
        }
    }

    // called from the Home screen
    
    public void InviteFriends()
    {
        if (!buttonCanResponse)
            return;
        if (ApplicationSceneManager.Instance.PresentingSceneFSM is IInvite)
            ((IInvite)ApplicationSceneManager.Instance.PresentingSceneFSM).OnInviteBtnTap();
    }

    // called from GamePlayScene
    public void ShuffleWord()
    {
        // The shuffle sound plays even when the presenting scene does not implement IShuffle.
        if (!buttonCanResponse)
            return;
        
        SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.shuffle, false);

        if (ApplicationSceneManager.Instance.PresentingSceneFSM is IShuffle)
            ((IShuffle)ApplicationSceneManager.Instance.PresentingSceneFSM).OnShuffleBtnTap();
    }

    // called from GamePlayScene
    public void TakeTheHint()
    {
        if (!buttonCanResponse)
            return;
        
        if (ApplicationSceneManager.Instance.PresentingSceneFSM is IHint)
            ((IHint)ApplicationSceneManager.Instance.PresentingSceneFSM).OnHintBtnTap();
    }

    // called from GamePlayScene
    public void CheckBonusWord()
    {
        if (!buttonCanResponse)
            return;
        if (ApplicationSceneManager.Instance.PresentingSceneFSM is IBonusWords)
            ((IBonusWords)ApplicationSceneManager.Instance.PresentingSceneFSM).OnBonusWordBtnTap();
    }

    // called from the GamePlay and GameComplete screens
    public void OpenDictionary()
    {
        if (!buttonCanResponse)
            return;
        if (ApplicationSceneManager.Instance.PresentingSceneFSM is IDic)
            ((IDic)ApplicationSceneManager.Instance.PresentingSceneFSM).OnDictionaryBtnTap();
    }

    // called by SimpleDictionaryPointerDown
    public void OpenSimpleDictionary()
    {
        // Not gated by buttonCanResponse, like OpenMainDictionary and ShowIAPViewOnCoinNotEnough.
        if (simpleDictionary != null)
            simpleDictionary.SetActive(true);
    }

    public void disableButtonOnGameComplete() {
        DisableButtonFor(1.25f);
    }

    /// <summary>
    /// Locks every gated handler, then re-enables them after delay seconds through a by-name
    /// Invoke. A second call adds another pending unlock instead of replacing the first, so the
    /// earliest pending unlock re-enables the buttons.
    /// </summary>
    public void DisableButtonFor(float delay)
    {
        buttonCanResponse = false;
        Invoke("EnableButton", delay);
    }

    private void EnableButton()
    {
        buttonCanResponse = true;
    }

    public void ShowIAPViewOnCoinNotEnough() {
        if (IAPPage != null) {
            IAPViewController.showNormalView = false;
            IAPPage.SetActive(true);
        }
    }

    /// <summary>
    /// Shared gate for the button handlers; DisableButtonFor and any guide view presenting clear
    /// it.
    /// </summary>
    private bool buttonCanResponse = true;

    #region PopoutView
    public void OpenMainDictionary()
    {
        if (MainDictionaryPage != null)
            MainDictionaryPage.SetActive(true);
    }
    

    /// <summary>
    /// Works as a toggle: when the page is already active, it pops the top of the popup stack,
    /// which closes this page only if this page is on top.
    /// </summary>
    public void OpenBonusWordDictionary()
    {
        if (BonusWordDictionaryPage == null) return;
        if (BonusWordDictionaryPage.activeSelf)
        {
            PopViewFromPresendingStack();
        }
        else
        {
            BonusWordDictionaryPage.SetActive(true);
        }
    }

    #endregion
    #region ShowHiddenButtons

    /// <summary>
    /// Enter runs only while the button is out.
    /// </summary>
    public void ShowBonusWordBtn()
    {
        if (ButtonAnimationController[6].didEnter)
            return;
        ButtonAnimationController[6].Enter();
    }

    public void HideBonusWordBtn()
    {
        ButtonAnimationController[6].Evacuate();
    }

    public void DisplayRateView()
    {
        if (rateView != null)
            rateView.SetActive(true);
    }
    #endregion

    #region SendEmail
    /// <summary>
    /// Multicast hooks for the screenshot flow. Each is invoked once and then set to null, which
    /// drops every handler added to it.
    /// </summary>
    public System.Action beforeScreenShot;
    public System.Action afterScreenShot;
    public System.Action afterScreenShotFileCreate;

    /// <summary>
    /// Adds the given callbacks to the hooks before the coroutine starts. They run in this order:
    /// before capture, after the capture frame, after the file exists.
    /// </summary>
    public void HandleSendEmail(System.Action beforeScreenShot = null, System.Action afterScreen = null, System.Action afterFileCreate = null)
    {
        if (beforeScreenShot != null)
            this.beforeScreenShot += beforeScreenShot;
        if (afterScreen != null)
            this.afterScreenShot += afterScreen;
        if (afterFileCreate != null)
            this.afterScreenShotFileCreate += afterFileCreate;
        StartCoroutine(waitForScreenShot());
    }

    private IEnumerator waitForScreenShot()
    {
        if (beforeScreenShot != null)
        {
            beforeScreenShot();
            beforeScreenShot = null;
        }
        // The old file is deleted first so the existence poll below cannot succeed on a stale
        // screenshot.
        if (File.Exists(Application.persistentDataPath + "/" + "ScreenShot.png")) {
            File.Delete(Application.persistentDataPath + "/" + "ScreenShot.png");
        }
        // The capture is requested at the end of the frame in which beforeScreenShot ran.
        yield return new WaitForEndOfFrame();
        // Takes a bare file name; the loop below expects the file to appear under
        // persistentDataPath.
        ScreenCapture.CaptureScreenshot("ScreenShot.png");
        yield return new WaitForEndOfFrame();
        if (afterScreenShot != null)
        {
            afterScreenShot();
            afterScreenShot = null;
        }
        // Polls every frame with no timeout; if the file never appears, afterScreenShotFileCreate
        // never runs.
        while (!File.Exists(Application.persistentDataPath + "/" + "ScreenShot.png"))
        {
            yield return null;
        }

        if (afterScreenShotFileCreate != null)
        {
            afterScreenShotFileCreate();
            afterScreenShotFileCreate = null;
        }
    }
    #endregion
    #region CoinEffect
    [SerializeField]
    RectTransform coinGeneratePlace;
    [SerializeField]
    GameObject coinPrefab;
    [SerializeField]
    Transform coinTarget;

    float CoinAnimationDuration = 0.5f;
    /// <summary>
    /// Spawns five coins, staggered by 0.02 s, that fly along a curved path to coinTarget in
    /// CoinAnimationDuration. Each coin fades in and then out, and is destroyed 0.1 s after it
    /// arrives.
    /// </summary>
    public void PlayCoinAnimation()
    {
        // Half the width of coinGeneratePlace bounds the random offset on both axes, so spawn
        // points fall in a square of that width around its anchored position, read in this
        // object's local space.
        float huafu = coinGeneratePlace.rect.width * 0.5f;
        var negaHafu = -huafu;
        for (int i = 0; i < 5; i++)
        {
            GameObject go = GameObject.Instantiate(coinPrefab);
            go.transform.SetParent(transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one * Random.Range(0.7692308f , 0.7769231f);
            RectTransform rt = (RectTransform)go.transform;
            Image img = go.GetComponent<Image>();
            rt.anchoredPosition = new Vector2(coinGeneratePlace.anchoredPosition.x + Random.Range(negaHafu, huafu), coinGeneratePlace.anchoredPosition.y + Random.Range(negaHafu, huafu));

            go.SetActive(true);

            Vector3 p1 = go.transform.position;
            Vector3 p2 = coinTarget.position;
            Vector3 controlPoint = Vector3.zero;
            // The control point lies 60% of the way from the corner (min x, min y) of the two ends
            // toward their midpoint, which bends the path toward that corner.
            Vector3 px1 = new Vector3(Mathf.Min(p1.x, p2.x), Mathf.Min(p1.y, p2.y), p1.z);
            Vector3 px2 = Vector3.Lerp(p1, p2, 0.5f);
            controlPoint = Vector3.Lerp(px1, px2, 0.6f);
            Vector3[] path = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { p1, controlPoint, p2 }, 5);


            Sequence s = DOTween.Sequence();
            for (int j = 0; j < path.Length; j++)
            {
                // Each step gets an equal share of the duration, so the whole flight lasts
                // CoinAnimationDuration whatever the path length; for example, five points take
                // 0.1 s each.
                s.Append(go.transform.DOMove(path[j], CoinAnimationDuration / path.Length, false));
            }
            s.AppendCallback(() => {
                SingleInstance<CoinSoundControl>.Instance.PlayCoinDoneSound(0);
                Destroy(go, 0.1f);
            });
            // Coin i waits i × 0.02 s, so the last of five starts 0.08 s after the first; the coin
            // sound gets the same delay.
            s.SetDelay(i* 0.02f);
            SingleInstance<CoinSoundControl>.Instance.PlayCoinSound(i * 0.02f);

            Sequence fadeSequence = DOTween.Sequence();
            // The fade splits the same 0.5 s into 0.4 s toward full opacity and 0.1 s to
            // transparent, ending as the flight ends.
            fadeSequence.Append(img.DOFade(1, CoinAnimationDuration * 0.8f));   
            fadeSequence.Append(img.DOFade(0, CoinAnimationDuration * 0.2f));   
            fadeSequence.SetDelay(i * 0.02f);
        }
    }
	#endregion

	#region SendEmailMethod

	/// <summary>
	/// Builds a support email with ten leading blank lines, then device and game info, and attaches
	/// ScreenShot.png from the path the screenshot flow writes. The Version line gets the OS
	/// string, and App Version gets Application.version.
	/// </summary>
	public void SendEmail()
	{
		var controller = new UnityAndroidTookit.TookitManager();
		var osVersion = SystemInfo.operatingSystem;
		var model = SystemInfo.deviceModel;
		var resolution = string.Format("{0} * {1}", Screen.width, Screen.height);
		var level = SingleInstance<GameData>.Instance.UnlockLevel.ToString();
		var version = Application.version;
		var code = SingleInstance<GameData>.Instance.CountryCode;
		var iap = SingleInstance<GameData>.Instance.IAPCount.ToString();
		var body = string.Empty;

        
		for(int i=0;i<10;i++)
		{
			body+= System.Environment.NewLine;
		}
		body += string.Format(
			"Please don't delete the important info below!" + System.Environment.NewLine +
			"Version:{0}" + System.Environment.NewLine + 
			"Model:{1}" + System.Environment.NewLine +
			"Resolution:{2}" + System.Environment.NewLine +
			"Level:{3}" + System.Environment.NewLine + 
			"App Version:{4}" + System.Environment.NewLine + 
			"Code:{5}" + System.Environment.NewLine +
			"IAP:{6}"
			,osVersion, model, resolution, level, version, code, iap);
		controller.SendEmailWithImage("Game Support (Word Cross)", body, Application.persistentDataPath + "/" + "ScreenShot.png");
    }
    #endregion

    [Header("Banner ad effected view")]
    [SerializeField]
    RectTransform BottomViewRect;
    /// <summary>
    /// Recomputes the height, then raises BottomViewRect by the banner height minus 32.5 when a
    /// banner should show; otherwise it resets the offset to zero.
    /// </summary>
    private void handleBannerAdLayout() {
        layoutBottomViewRect();

        if (SingleInstance<AdController>.Instance.ShouldShowBannerAD) {
            BottomViewRect.anchoredPosition = new UnityEngine.Vector2(0, SingleInstance<AdManager>.Instance.UIBannerAdHeight - 32.5f);
        } else {
            BottomViewRect.anchoredPosition = new UnityEngine.Vector2(0, 0);
        }
    }
    /// <summary>
    /// Example with currentRatio 0.75 and no banner: (1440 − 140) × 0.5494506 ≈ 714.3; a 100-unit
    /// banner gives (1440 − 240) × 0.5494506 ≈ 659.3. currentRatio is clamped to at most 1, so the
    /// other branches run only at exactly 1 and keep the current height. Repeated calls are
    /// therefore stable.
    /// </summary>
    private void layoutBottomViewRect() {
        var originHeight = BottomViewRect.GetHeight();
        if (SingleInstance<AdController>.Instance.ShouldShowBannerAD) {
            if (ScaleControl.currentRatio < 1) {
                var targetHeight = (ScaleControl.currentRatio * 1920 - 140f - SingleInstance<AdManager>.Instance.UIBannerAdHeight) * 0.5494506f;
                BottomViewRect.SetHeight(targetHeight);
            } else {
                BottomViewRect.SetHeight(originHeight);
            }
        } else {
            if (ScaleControl.currentRatio < 1) {
                var targetHeight = (ScaleControl.currentRatio * 1920 - 140f) * 0.5494506f;
                BottomViewRect.SetHeight(targetHeight);
            } else {
                BottomViewRect.SetHeight(originHeight * ScaleControl.currentRatio);
            }
        }
    }


    /// <summary>
    /// handleBannerAdLayout lays out again itself, so the height is computed twice from the same
    /// inputs.
    /// </summary>
    public void test_ADHeight_change() {
        layoutBottomViewRect();
        handleBannerAdLayout();
    }

    /// <summary>
    /// Pops and closes the top popup, and reports whether there was one.
    /// </summary>
    public bool TryHidePresendingView() {
        if (SingleInstance<UIViewController>.Instance.currentPresendingViewStack.Count > 0) {
            PopViewFromPresendingStack();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any guide locks the buttons. Dismissing re-enables them, except after FirstEnterGame1, which
    /// leaves them locked.
    /// </summary>
    void onGuideViewPresent(string type) {
        buttonCanResponse = false;
    }
    void onGuideViewDismiss(string type) {
        if (type.Equals("FirstEnterGame1"))
            return;
        buttonCanResponse = true;
    }

    void OnShuffleHintGuideViewPresent(string type) {
        if (type == null)
            return;
        if (!type.Equals("ShuffleHint"))
            return;

        // Added canvases with override sorting at order 12 draw the hint and shuffle buttons above
        // canvases of lower order while the ShuffleHint guide shows; the dismiss handler destroys
        // them.
        var hintCanvas = ButtonAnimationController[4].gameObject.AddComponent<Canvas>();
        hintCanvas.overrideSorting = true;
        hintCanvas.sortingOrder = 12;

        var shuffleCanvas = ButtonAnimationController[5].gameObject.AddComponent<Canvas>();
        shuffleCanvas.overrideSorting = true;
        shuffleCanvas.sortingOrder = 12;
    }
    void OnShuffleHintGuideViewDismiss(string type) {
        if (type == null)
            return;
        if (!type.Equals("ShuffleHint"))
            return;

        var hintCanvas = ButtonAnimationController[4].gameObject.GetComponent<Canvas>();
        Destroy(hintCanvas);
        var shuffleCavas = ButtonAnimationController[5].gameObject.GetComponent<Canvas>();
        Destroy(shuffleCavas);
    }
}
