/*
 * Tracks which of the current level's target words the player has found, restoring saved progress
 * each time it is enabled and saving after every new find. On enable it reloads the matched words
 * from GameData and rebuilds the level and unmatched lists from GameInfoHolder's puzzle items.
 * After a short delay it rechecks for the one-word-left and completed cases. AddWord runs the same
 * checks during play and raises events on GameEventController.
 */
using System.Collections.Generic;
using UnityEngine;
public class MatchedWordHandler : SingleInstance<MatchedWordHandler>
{
    public List<string> matchedLevelWord = new List<string>();
    public List<string> levelWord = new List<string>();
    public List<string> unMatchedLevelWord = new List<string>();

    public List<int> wordLengthList = new List<int>();

    void Awake()
    {
        SingleInstance<MatchedWordHandler>.Instance = this;
        // OnDisable's CancelInvoke also cancels this call if it is still pending, which leaves
        // onOneWordToGo unsubscribed.
        Invoke("addEvent", 0.2f);
    }

    void addEvent()
    {
        SingleInstance<GameEventController>.Instance.onOneWordToGo += lastWord;
    }

    void OnEnable()
    {
        FetchLastMatchLevelWord();
        SetLevelWord();
        updateWordLength();
        Invoke("CheckOnEnable", 0.15f);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void CheckOnEnable()
    {
        // The 0.15 s delay plus 2.85 s gives the same 3 s wait that AddWord uses before the
        // one-word-to-go event.
        if (unMatchedLevelWord.Count == 1)
            Invoke("oneWordToGo", 2.85f);

        if (levelCompleted)
        {
            SingleInstance<GameEventController>.Instance.WordCollectCompleted();
            Invoke("CheckIfAlreadyFinishLevelLastTime", 0.35f);
        }
    }

    void updateWordLength()
    {
        wordLengthList.Clear();
        // Length 1 is always accepted. For the level words CAT, ACT and TACT the list becomes 1,
        // 3, 4, so isWordLengthWrong(2) returns true.
        wordLengthList.Add(1);
        for (int i = 0; i < levelWord.Count; i++)
        {
            if (wordLengthList.Contains(levelWord[i].Length))
                continue;
            wordLengthList.Add(levelWord[i].Length);
        }
    }

    void SetLevelWord()
    {
        levelWord.Clear();
        unMatchedLevelWord.Clear();
        for (int i = 0; i < SingleInstance<GameInfoHolder>.Instance.currentLevel.puzzleItems.Length; i++)
        {
            levelWord.Add(SingleInstance<GameInfoHolder>.Instance.currentLevel.puzzleItems[i].puzzle);
            unMatchedLevelWord.Add(SingleInstance<GameInfoHolder>.Instance.currentLevel.puzzleItems[i].puzzle);
        }

        for (int i = 0; i < matchedLevelWord.Count; i++)
        {
            if (unMatchedLevelWord.Contains(matchedLevelWord[i]))
                unMatchedLevelWord.Remove(matchedLevelWord[i]);
        }

    }

    void FetchLastMatchLevelWord()
    {
        matchedLevelWord = GameData.stringToList(SingleInstance<GameData>.Instance.MatchLevelWordString);
    }

    void SaveLastMatchLevelWord()
    {
        if (matchedLevelWord.Count == 0)
        {
            // An empty list goes to ResetDictionaryBonus rather than being stored as an empty
            // string.
            SingleInstance<GameData>.Instance.ResetDictionaryBonus();
        }
        else
        {
            SingleInstance<GameData>.Instance.MatchLevelWordString = GameData.arrayToString(matchedLevelWord);
            SingleInstance<GameData>.Instance.UnMatchLevelWordString = GameData.arrayToString(unMatchedLevelWord);
        }
    }

    public bool isWordLengthWrong(int length)
    {
        return !wordLengthList.Contains(length);
    }

    public bool Match(string word)
    {
        return levelWord.Contains(word);
    }

    public bool isNewMatchWord(string word)
    {
        return !matchedLevelWord.Contains(word);
    }

    public void AddWord(string word)
    {
        // No duplicate check happens here, and levelCompleted compares counts only, so each word
        // must be added exactly once.
        matchedLevelWord.Add(word);
        unMatchedLevelWord.Remove(word);
        SaveLastMatchLevelWord();
        SingleInstance<GameEventController>.Instance.WordReveal();
        if (unMatchedLevelWord.Count == 1)
            Invoke("oneWordToGo", 3.0f);
        if (levelCompleted)
        {
            CancelInvoke("oneWordToGo");
            SingleInstance<GameEventController>.Instance.WordCollectCompleted();

        }

    }

    void oneWordToGo()
    {
        // Rechecked because more words can be found during the delay; AddWord also cancels this
        // call once the level completes.
        if (unMatchedLevelWord.Count == 1)
        {
            SingleInstance<GameEventController>.Instance.OneWordToGo();
        }
    }

    public void lastWord()
    {
        SingleInstance<LetterGridLayout>.Instance.HintLastWord();
    }

    public bool levelCompleted
    {
        get
        {
            // Example: five level words and five matched entries make this true, whichever strings
            // those entries are.
            return levelWord.Count == matchedLevelWord.Count;
        }
    }

    void CheckIfAlreadyFinishLevelLastTime()
    {
        SingleInstance<GameController>.Instance.checkCompletedWord();
    }
}
