/*
 * Shows the letters being swiped in a tray, driven by PickupedLetterHandler events. Each change of
 * the pickup string replaces the text, and a result event plays a correct or wrong animation, or a
 * fade, before a delayed Invoke clears the word. Handler events are attached once in Start; popup
 * and guide events are attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PickupLetterTextController : MonoBehaviour {
    [SerializeField]
    private GameObject PickupLetterTray;
    [SerializeField]
    private Image textBackground;
    [SerializeField]
    private Text pickupLetterText;
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private GameObject correctAnimation;
    [SerializeField]
    private GameObject wrongAnimation;

    [SerializeField]
    private string _pickupWord = string.Empty;
    public string pickupWord{
        get{ return _pickupWord; }
        // Each assignment first cancels a pending ResetPickupWord and hides both animations, so a
        // new swipe during the 0.5 s feedback is not wiped by the old timer. An empty word hides
        // the tray, and alpha is restored only for a non-empty word, undoing the fade from
        // PickupCorrectWord.
        set{
            StopAnimation();
            _pickupWord = value;
            pickupLetterText.text = _pickupWord;
            PickupLetterTray.SetActive(_pickupWord.Length > 0);
            if(_pickupWord.Length > 0){
                canvasGroup.alpha = 1;
            }
            
        }
    }

    void Start(){
        SingleInstance<PickupedLetterHandler>.Instance.onPickupWordChange += UpdatePickupWord;

        SingleInstance<PickupedLetterHandler>.Instance.onPickupNewLevelWord += PickupCorrectWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupNewDictionaryWord += PickupCorrectWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupExistedDictionaryWord += PickupExistedWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupExistedLevelWord += PickupExistedWord;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord += PickupWrongWord;

        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += OnViewWillDisappear;
    }

    void OnEnable(){
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen += onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss+= onGuideViewDismiss;
    }

    void OnDisable(){
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);

        // Writes the backing field directly, so the setter's work is skipped; the Text keeps its
        // last value, but the tray is hidden.
        _pickupWord = string.Empty;
        PickupLetterTray.SetActive(false);

        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen -= onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent -= onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss -= onGuideViewDismiss;
    }

    void OnViewWillDisappear(){
        pickupWord = string.Empty;
    }

    public void UpdatePickupWord(string newWord){
        pickupWord = newWord;
    }

    void onSwipeInterrupt(){
        ResetPickupWord();
    }

    void ResetPickupWord(){
        pickupWord = string.Empty;
    }

    void PickupExistedWord(string word){

        // Turning both off before turning one on means a repeated result switches the object off
        // and on again instead of leaving it active unchanged.
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);

        correctAnimation.SetActive(true);
        Invoke("ResetPickupWord",0.5f);

    }

    void PickupCorrectWord(string word){
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);

        // Fades out over 0.09 s and clears at 0.1 s, just after the fade ends.
        canvasGroup.DOFade(0,0.09f);
        Invoke("ResetPickupWord",0.1f);
    }

    void PickupWrongWord(){
        correctAnimation.SetActive(false);
        wrongAnimation.SetActive(false);

        wrongAnimation.SetActive(true);
        Invoke("ResetPickupWord",0.5f);
    }

    void StopAnimation(){
        CancelInvoke("ResetPickupWord");

        if(correctAnimation.activeSelf){
            correctAnimation.SetActive(false);
        }
        if(wrongAnimation.activeSelf){
            wrongAnimation.SetActive(false);
        }
    }

    void onGuideViewPresent(string type){
        if(type == null){
            return;
        }
        // guide will change swape clean
        if(type.Equals("FirstEnterGame1")){
            // For the first guide step, the tray gets its own Canvas with overrideSorting at order
            // 12, so it draws above canvases with a lower order. Both introductory steps keep the
            // current word instead of clearing it.
            Canvas c = gameObject.AddComponent<Canvas>();
            c.overrideSorting = true;
            c.sortingOrder = 12;
            return;
        }else if(type.Equals("FirstEnterGame2")){
            return;
        }

        ResetPickupWord();
    }

    void onGuideViewDismiss(string type){
        if(type == null){
            return;
        }

        if(type.Equals("FirstEnterGame1")){
            return;
        }else if(type.Equals("FirstEnterGame2")){
            // The Canvas added for FirstEnterGame1 is removed only when FirstEnterGame2 is
            // dismissed.
            Canvas c = gameObject.GetComponent<Canvas>();
            Destroy(c);
            return;
        }

    }



}
