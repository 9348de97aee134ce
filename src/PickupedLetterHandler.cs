/*
 * Collects the letter tiles a player swipes across, publishes the combined uppercase word as it
 * changes, and when the finger lifts decides whether the word is wrong, a level word or a bonus
 * dictionary word. Tiles arrive and leave through GameEventController events. The list is cleared
 * after each judgement, on popups, on non-introductory guide screens and when the play view
 * disappears. Each outcome raises one of the public Action events, plays a sound and updates a
 * combo counter that is persisted in PlayerPrefs and mirrored to GameData.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;

public class PickupedLetterHandler : SingleInstance<PickupedLetterHandler>{
    public System.Action<string> onPickupWordChange;
    /// <summary>
    /// Tiles in swipe order; this order is the letter order of the published word.
    /// </summary>
    public List<WordGestureReceiver> pickupedWords = new List<WordGestureReceiver>();

#region 提供给外部查询的接口
    /// <summary>
    /// When non-empty, a finger lift succeeds only if the swiped word equals this value after both
    /// are uppercased, and the level and dictionary checks are skipped.
    /// </summary>
    public string RequestMatchWord = string.Empty;
    [SerializeField]
    private int tempBrillianceComboPoint;
    
    private const string tempPlayingBrilliancePointKey = "temp_Playing_BrilliancePointKey";
    /// <summary>
    /// Reads from PlayerPrefs (0 if unset), so the combo survives restarts; each write also updates
    /// the serialized copy and GameData.PlayingGameCombos. Example: three Combo calls starting from
    /// 0 store 3.
    /// </summary>
    public int tempPlayingBrilliancePoint{
        get{return PlayerPrefs.GetInt(tempPlayingBrilliancePointKey,0);}
        set{
            PlayerPrefs.SetInt(tempPlayingBrilliancePointKey,value);
            tempBrillianceComboPoint = value;
            SingleInstance<GameData>.Instance.PlayingGameCombos = value;
        }
    }

    public System.Action onWordLengthWrong;
    public System.Action onPickupCorrectWord;
    public System.Action onPickupWrongWord;

    public System.Action<string> onPickupNewLevelWord;    // guaranteed legal
    public System.Action<string> onPickupExistedLevelWord;    // guaranteed legal

    public System.Action<string> onPickupNewDictionaryWord;    // guaranteed legal
    public System.Action<string> onPickupExistedDictionaryWord;    // guaranteed legal


    /// <summary>
    /// Called on every word or bonus word reveal; adds one to the stored combo.
    /// </summary>
    public void Combo(){
        tempPlayingBrilliancePoint = tempPlayingBrilliancePoint+1;
    }

    public void SyncTempBrilliancePointOnLevelCompleted(){
        tempPlayingBrilliancePoint = 0;
    }

    public void WordLengthWrong(){
        if(onWordLengthWrong != null){
            onWordLengthWrong();
        }
    }

    public void PickupCorrectWord(){
        if(onPickupCorrectWord != null){
            onPickupCorrectWord();
        }
    }

    public void PickupWrongWord(){
        if(onPickupWrongWord != null){
            onPickupWrongWord();
        }
    }

    public void PickupNewLevelWord(string word){
        if(onPickupNewLevelWord != null){
            onPickupNewLevelWord(word);
        }
    }

    public void PickupExistedLevelWord(string word){
        if(onPickupExistedLevelWord != null){
            onPickupExistedLevelWord(word);
        }
    }

    public void PickupNewDictionaryWord(string word){
        if(onPickupNewDictionaryWord != null){
            onPickupNewDictionaryWord(word);
        }
    }

    public void PickupExistedDictionaryWord(string word){
        if(onPickupExistedDictionaryWord != null){
            onPickupExistedDictionaryWord(word);
        }
    }
#endregion

#region Monobehavior Lifecycle

    void Awake(){
        SingleInstance<PickupedLetterHandler>.Instance = this;
    }

    void Start(){
        SingleInstance<GameEventController>.Instance.onAddWord += AddWord;
        SingleInstance<GameEventController>.Instance.onFingerLeftScreen += CheckOnFingerLeftScreen;
        SingleInstance<GameEventController>.Instance.onWordReveal += Combo;
        SingleInstance<GameEventController>.Instance.onBonusWordReveal += Combo;
        SingleInstance<GameEventController>.Instance.onRemoveSelectWordAtIndex += removeWord;
        SingleInstance<GameEventController>.Instance.onLevelCompleted += SyncTempBrilliancePointOnLevelCompleted;

        // BonusWordBtn hears about repeated bonus words through this handler's own event.
        onPickupExistedDictionaryWord += SingleInstance<BonusWordBtn>.Instance.BonusWordAlreadyExist;
        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += cleanWords;
    }

    /// <summary>
    /// The two introductory guide steps keep the current swipe; any other guide clears it.
    /// </summary>
    void onGuideViewPresent(string type){
        // guide will change swape clean
        if(type.Equals("FirstEnterGame1") || type.Equals("FirstEnterGame2")){
            return;
        }

        if(pickupedWords.Count > 0){
            cleanWords();
        }
    }

    void OnEnable(){
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen += onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
    }

     void OnDisable(){
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen -= onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent -= onGuideViewPresent;

    }

#endregion

#region private API
    /// <summary>
    /// The tile is added before republishing, so the new letter is part of the word sent out.
    /// </summary>
    private void AddWord(WordGestureReceiver receiver){
        pickupedWords.Add(receiver);
        receiver.Select();
        pickupWordChange();
    }

    /// <summary>
    /// idx indexes pickupedWords directly. The tile's flag is reset and it is cancelled before
    /// removal, then the shorter word is published.
    /// </summary>
    private void removeWord(int idx){
        pickupedWords[idx].didAddToList = false;
        pickupedWords[idx].Cancel();
        pickupedWords.RemoveAt(idx);
        pickupWordChange();
    }

    /// <summary>
    /// Unlike removeWord, this does not raise onPickupWordChange. The single-letter path publishes
    /// an empty word itself, while other paths rely on result events reaching the display.
    /// </summary>
    private void cleanWords(){
        foreach(WordGestureReceiver receiver in pickupedWords){
            receiver.didAddToList = false;
            receiver.Cancel();
        }
        
        pickupedWords.Clear();
    }

    void onSwipeInterrupt(){
        if(pickupedWords.Count > 0){
            cleanWords();
        }
    }

    /// <summary>
    /// Builds the string only when someone listens. Example: tiles c, a, t publish "CAT".
    /// </summary>
    void pickupWordChange(){
        if(onPickupWordChange != null){
            var stringBuilder = new StringBuilder();
            foreach(WordGestureReceiver receiver in pickupedWords){
                stringBuilder.Append(receiver.character);
            }
            onPickupWordChange(stringBuilder.ToString().ToUpper());
        }   
    }

    /// <summary>
    /// Checks run in this order: empty swipe, length warning, single letter, requested word, level
    /// word, dictionary word, then no match. Every path after the empty one clears the tiles before
    /// returning.
    /// </summary>
    void CheckOnFingerLeftScreen(){
        // ------- CheckNoPickupWord -------
        if(pickupedWords.Count == 0){
            // ------- CheckAAWord and invoke Matching failed action -------
            if (!RequestMatchWord.Equals(string.Empty)){
                // A lift with no letters counts as wrong only when a word is requested; otherwise
                // it is ignored and the combo is kept.
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_wrong);
                PickupWrongWord();
                tempPlayingBrilliancePoint = 0;
            }
            return;
        }

        // ------- CheckPickupedWordLength -------

        if(SingleInstance<MatchedWordHandler>.Instance.isWordLengthWrong(pickupedWords.Count)){
            // The warning is raised, but evaluation continues, so the word can still match below.
            WordLengthWrong();
        }

        // ------- CheckPickupWordLength <= 1 char, clean pickups -------
        if(pickupedWords.Count <= 1){


            // ------- CheckAAWord and invoke Matching failed action -------
            if (!RequestMatchWord.Equals(string.Empty)){
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_wrong);
                PickupWrongWord();
            }


            // A single letter is never judged as a word: tiles are cleared, an empty word is
            // published and the combo resets.
            cleanWords();
            if(onPickupWordChange != null){
                onPickupWordChange(string.Empty);
            }
            tempPlayingBrilliancePoint = 0;
            return;
        }

        var stringBuilder = new StringBuilder();
        foreach(WordGestureReceiver receiver in pickupedWords){
            stringBuilder.Append(receiver.character);
        }
        var word = stringBuilder.ToString().ToUpper();

        // ------- CheckAAWord and try Matching with AAWord-------
        if (!RequestMatchWord.Equals(string.Empty)){
            // In requested-word mode, a match is saved to MatchedWordHandler without calling its
            // Match, and the right sound plays even for a repeat, which still breaks the combo.
            if(RequestMatchWord.ToUpper().Equals(word)){

                // ------- CheckNewPickupedWord and save -------
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_right);
                PickupCorrectWord();

                if(SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(word)){
                    SingleInstance<MatchedWordHandler>.Instance.AddWord(word);
                    PickupNewLevelWord(word);
                }else{
                    // ------- Existed word resets combo -------
                    PickupExistedLevelWord(word);

                    tempPlayingBrilliancePoint = 0;
                }

            }else{
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_wrong);
                PickupWrongWord();
                tempPlayingBrilliancePoint = 0;
            }
            cleanWords();
            return;
        }

        // ------- CheckLevelWord -------
        var success = SingleInstance<MatchedWordHandler>.Instance.Match(word);
        // A repeated level word plays the already sound, raises the existed event and resets the
        // combo; a new one is saved and keeps it.
        if(success){
            PickupCorrectWord();

            // ------- CheckNewPickupedWord and save -------
            var newWord = SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(word);
            if(newWord){
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_right);
                SingleInstance<MatchedWordHandler>.Instance.AddWord(word);
                PickupNewLevelWord(word);
            }else{
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_already);
                PickupExistedLevelWord(word);
                tempPlayingBrilliancePoint = 0;
            }

            cleanWords();
            return;
        }

        // ------- CheckDictionary -------
        var success2 = SingleInstance<WordDictionary>.Instance.Match(word);
        // Dictionary words count only on the unlocked level. Example: replaying level 3 while
        // UnlockLevel is 7 sends a valid dictionary word to the no-match path.
        if( success2 && SingleInstance<GameInfoHolder>.Instance.currentLevel.order == SingleInstance<GameData>.Instance.UnlockLevel){
            PickupCorrectWord();

            // ------- CheckNewPickupedWord and save -------
            var newWord = SingleInstance<WordDictionary>.Instance.isNewMatchWord(word);
            if(newWord){
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_bonus);
                SingleInstance<WordDictionary>.Instance.AddWord(word);
                PickupNewDictionaryWord(word);
            }else{
                SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_already);
                PickupExistedDictionaryWord(word);
                tempPlayingBrilliancePoint = 0;
            }
            cleanWords();
            return;
        }
        
        // ------- No match -------
        tempPlayingBrilliancePoint = 0;
        // No check accepted the word, so the combo resets and the wrong feedback plays.
        SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.word_wrong);
        PickupWrongWord();
        cleanWords();
    }
#endregion
}
