/*
 * Prepares the play screen each time PlayGameViewController announces it will appear: background,
 * letter grid, the Aa and bonus word buttons, and a layout that leaves room for a banner ad. It
 * gates its button actions through buttonCanResponse, which guide screens, game completion and
 * timed delays switch off and OnEnable switches back on. Controller and event subscriptions are
 * made once in Start, while the remove-ad subscription follows OnEnable and OnDisable. The banner
 * layout is recomputed on view appearance, before a banner shows, after ads are removed and from
 * the test hook.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PlayGameView : MonoBehaviour {
    [SerializeField]
    private LetterGridLayout letterView;
    [SerializeField]
    private Image background;

    [SerializeField]
    private string lastSeriesName;
    [SerializeField]
    private GameObject lastSeriesBackgroundObject;

    [SerializeField]
    private UIViewAnimatableButton AaBtn;

    /// <summary>
    /// SelectChapter is the only reader in this class.
    /// </summary>
    public bool buttonCanResponse = true;

    #region Banner Controll
    [Header("Banner ad effected view")]
    [SerializeField]
    private RectTransform wordViewRect;
    [SerializeField]
    private RectTransform letterTrayRect;
    [SerializeField]
    private RectTransform gridLayoutRect;
    #endregion
 
    #region Monobehavior LifeCycle
    void Start(){
        SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += prepareGameView;
        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear+= TryHideAaBtn;
        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += letterView.HideLetterGridWithAnimation;

        SingleInstance<GameEventController>.Instance.onWordReveal += TryShowAaBtn;
        SingleInstance<GameEventController>.Instance.onBonusWordReveal += TryShowAaBtn;

        SingleInstance<GUIEventHandler>.Instance.onBannerADAboutToShow += handleBannerAdLayout;

        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
        SingleInstance<GameEventController>.Instance.onWordCollectCompleted += disableButtonOnGameComplete;

        SingleInstance<GUIEventHandler>.Instance.testOnAdHeightChange+=test_ADHeight_change;
    }

    /// <summary>
    /// Reports entry to GUIEventHandler and reopens buttons; both OnEnable and OnDisable clear the
    /// level-completed flag on ApplicationSceneManager.
    /// </summary>
    void OnEnable(){
        SingleInstance<GUIEventHandler>.Instance.EnterPlayGameView();
        buttonCanResponse = true;
        SingleInstance<GUIEventHandler>.Instance.onUserBuyRemoveAd += handleBannerAdLayout;
        ApplicationSceneManager.Instance.IsLevelCompletedSetToFalse();
    }

    void OnDisable(){
        SingleInstance<GUIEventHandler>.Instance.onUserBuyRemoveAd -= handleBannerAdLayout;
        ApplicationSceneManager.Instance.IsLevelCompletedSetToFalse();
    }
     #endregion


    #region button function
    /// <summary>
    /// Cancels a pending re-enable first, so a DisableButtonFor timer cannot turn buttons back on
    /// after completion.
    /// </summary>
    public void disableButtonOnGameComplete(){
        CancelInvoke("EnableButton");
        buttonCanResponse = false;
    }

    /// <summary>
    /// Repeated calls add further Invoke timers rather than replacing them, so the earliest one to
    /// fire re-enables the buttons.
    /// </summary>
    public void DisableButtonFor(float delay){
        buttonCanResponse = false;
        Invoke("EnableButton",delay);
    }

    void EnableButton(){
        buttonCanResponse = true;
    }

    public void SelectChapter(){
        if(!buttonCanResponse){
            return;
        }
        ApplicationSceneManager.Instance.SwitchToSelectChapterScene();

    }

    /// <summary>
    /// Cancels pending re-enables, so a timer cannot unlock buttons while a guide is showing.
    /// </summary>
    void onGuideViewPresent(string type){
        CancelInvoke("EnableButton");
        buttonCanResponse = false;
    }

    /// <summary>
    /// Dismissing FirstEnterGame1 leaves buttons locked; any other type re-enables them.
    /// </summary>
    void onGuideViewDismiss(string type){
        if(type.Equals("FirstEnterGame1")){
            return;
        }
        buttonCanResponse = true;
    }

    public void GameCompleted(){
        ApplicationSceneManager.Instance.SwitchToCompleteGameScene();
    }
    #endregion

    /// <summary>
    /// Bonus words are fetched first, so the bonus button check and UpdateText read the current
    /// list.
    /// </summary>
    public void prepareGameView(){

        SingleInstance<WordDictionary>.Instance.FetchLastRecordBonusWord();
        SetBackgrounImage();
        LayoutLetterView();
        TryShowAaBtn();
        TryShowBonusWordBtn();
        handleBannerAdLayout();
        SingleInstance<BonusWordBtn>.Instance.UpdateText();
    }

    void SetBackgrounImage(){
        SingleInstance<BackgroundControl>.Instance.SetBackgrounImage();
    }

    void LayoutLetterView(){
        letterView.SetSubviewLayout(SingleInstance<GameInfoHolder>.Instance.currentLevel);
        letterView.ShowLetterGridWithAnimation();
    }


    /// <summary>
    /// Enters the Aa button once at least one level word is matched; didEnter keeps repeated reveal
    /// events from entering it twice.
    /// </summary>
    public void TryShowAaBtn(){
        if(AaBtn.didEnter){
            return;
        }
        if(SingleInstance<MatchedWordHandler>.Instance != null 
            && SingleInstance<MatchedWordHandler>.Instance.matchedLevelWord.Count != 0){
            AaBtn.Enter();
        }
    }

    void TryHideAaBtn(){
        if(AaBtn.didEnter)
            AaBtn.Evacuate();
    }

    void OnWordMatched(){
        if(!AaBtn.didEnter){
            AaBtn.Enter();
        }
    }

    public void OpenDictionary(){
        SingleInstance<UIViewController>.Instance.OpenDictionary();
    }

    void TryShowBonusWordBtn(){
        if(SingleInstance<WordDictionary>.Instance.playerDiscoveredBonusWord.Count > 0){
            SingleInstance<UIViewController>.Instance.ShowBonusWordBtn();
        }
    }

    void handleBannerAdLayout(){
        // There are four cases, chosen by whether a banner shows and whether
        // ScaleControl.currentRatio is below 1. With a banner, the tray is raised to the banner
        // height minus 32.5, and the last SetRect argument grows by that same amount.
        if(SingleInstance<AdController>.Instance.ShouldShowBannerAD){
            if(ScaleControl.currentRatio < 1){
                float standardWidth = 858;

                // Example: currentRatio 0.9 and banner height 150 give (1728 - 140 - 150) *
                // 0.5494506 ≈ 790.1, so the tray scale is 790.1 / 858 * 0.975 ≈ 0.898.
                float scaleHeight = (ScaleControl.currentRatio * 1920 - 140 - SingleInstance<AdManager>.Instance.UIBannerAdHeight) * 0.5494506f;
 
                letterTrayRect.anchoredPosition = new Vector2(0,SingleInstance<AdManager>.Instance.UIBannerAdHeight-32.5f); 
                letterTrayRect.localScale = Vector3.one * (scaleHeight/standardWidth) * 0.975f;

                ExpandView.SetRect(gridLayoutRect,0,140,0,scaleHeight+SingleInstance<AdManager>.Instance.UIBannerAdHeight-32.5f);

                // The word view scales with the grid height against 920, times 0.97; in the ratio
                // >= 1 branches it is capped at 1 before that factor.
                wordViewRect.localScale = Vector3.one * (gridLayoutRect.rect.height/920 * 0.97f);
            }else{
                float standardWidth = 858;

                letterTrayRect.anchoredPosition = new Vector2(0,SingleInstance<AdManager>.Instance.UIBannerAdHeight-32.5f); 
                letterTrayRect.localScale = Vector3.one * 0.975f;

                ExpandView.SetRect(gridLayoutRect,0,140,0,standardWidth+SingleInstance<AdManager>.Instance.UIBannerAdHeight-32.5f);
                
                wordViewRect.localScale = Vector3.one * (Mathf.Min(1,gridLayoutRect.rect.height/920) * 0.97f);
            }

            
        }else{
            if(ScaleControl.currentRatio < 1){
                float standardWidth = 858;

                // Example: currentRatio 0.9 with no banner gives (1728 - 140) * 0.5494506 ≈ 872.5,
                // so the tray scale is about 0.992.
                float scaleHeight = (ScaleControl.currentRatio * 1920 - 140) * 0.5494506f;
 
                letterTrayRect.anchoredPosition = Vector2.zero; 
                letterTrayRect.localScale = Vector3.one * (scaleHeight/standardWidth) * 0.975f;

                ExpandView.SetRect(gridLayoutRect,0,140,0,scaleHeight);

                wordViewRect.localScale = Vector3.one * (gridLayoutRect.rect.height/920 * 0.97f);
            }else{
                float standardWidth = 858;

                // At ratio >= 1, the tray keeps a fixed 0.975 scale, and 858 is passed to SetRect
                // in place of a computed height.
                letterTrayRect.anchoredPosition = Vector2.zero; 
                letterTrayRect.localScale = Vector3.one * 0.975f;

                ExpandView.SetRect(gridLayoutRect,0,140,0,standardWidth);
                
                wordViewRect.localScale = Vector3.one * (Mathf.Min(1,gridLayoutRect.rect.height/920) * 0.97f);
            }
        
        }
    }

    public void test_ADHeight_change(){
        handleBannerAdLayout();
    }
}
