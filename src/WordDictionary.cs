/*
 * Loads three text assets from Resources and builds lookup tables from them on background threads.
 * The tables are bonus-word lists keyed by the current level's words value, word meanings parsed
 * from JSON, and a map of star words to a second text value. The bonus and star files are
 * decrypted before parsing, while the meanings file is parsed as JSON directly. Each builder holds
 * its own lock while filling its table and clears its source string when done. The class also
 * keeps the player's found bonus words, persisted through GameData.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using System.Text;
using Cross.Utils;

public class WordDictionary : SingleInstance<WordDictionary>
{

	const string bonuswordFilePath = "/bonus_word.txt";
	const string DictionaryContentFilePath = "/word_meanings.json";
	public List<string> playerDiscoveredBonusWord = new List<string>();
    Dictionary<string, List<string>> AllLevelBonusWord = new Dictionary<string, List<string>>();
    public Dictionary<string, PartOfSpeechMeanings> AllWordDictionary = new Dictionary<string, PartOfSpeechMeanings>();
    public Dictionary<string, string> AllStarWords = new Dictionary<string, string>();
    object lockInitBonusWord = new object();
    string bonusWordString = string.Empty;
    object lockedInitDictionary = new object();
	string jsonString = string.Empty;
    string starWordJsonString = string.Empty;
	object lockInitStarWord = new object();


    void Awake() 
	{
        SingleInstance<WordDictionary>.Instance = this;
        
		// All three texts are loaded here on the main thread before any thread starts, since
		// Unity's Resources API is meant for the main thread; the threads only parse text.
		jsonString = getJsonString();
        bonusWordString = getBonusWordEncrypyString();
        starWordJsonString = getStarWordEncrypyString();

        // Each table is filled on a background thread while other code may read it; Match waits on
        // the bonus-word lock, other readers do not take these locks.
        initBonusWordThread();
        initDictionaryThread();
		initStarWordThread();
    }
    
    
    /// <summary>
    /// Replaces the in-memory list with the saved one, discarding any additions that were not
    /// saved.
    /// </summary>
    public void FetchLastRecordBonusWord() {
    playerDiscoveredBonusWord = GameData.stringToList(SingleInstance<GameData>.Instance.BonusDictionaryWordString);
		}
	void SaveFoundBonusWord()
	{
        // An empty list resets through ResetDictionaryBonus rather than saving an empty string.
        if (playerDiscoveredBonusWord.Count == 0)
        {          
            SingleInstance<GameData>.Instance.ResetDictionaryBonus();            
        }
        else
        {
            SingleInstance<GameData>.Instance.BonusDictionaryWordString = GameData.arrayToString(playerDiscoveredBonusWord);
        }
		
	}
    

    public bool Match (string word) {
    try
        {
            // Looks up the list for the current level's words value. A missing key, a null level
            // or any other exception is logged and treated as no match.
            lock (lockInitBonusWord) return AllLevelBonusWord[SingleInstance<GameInfoHolder>.Instance.currentLevel.words].Contains(word);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
        return false;
    }
	public bool isNewMatchWord (string word) {
	return !playerDiscoveredBonusWord.Contains(word);
	}

	public void AddWord (string word) {
	playerDiscoveredBonusWord.Add(word);
	// Saves after every addition, so the stored list already holds the new word when
	// BonusWordReveal fires.
	SaveFoundBonusWord();
	SingleInstance<GameEventController>.Instance.BonusWordReveal();
	}

    void initBonusWordThread()
    {
        Thread FetchBonusWordJsonThread = new Thread(InitBonusWordHashTable);
        FetchBonusWordJsonThread.Start();
    }

    void InitBonusWordHashTable()
    {
        lock (lockInitBonusWord)
        {
            char[] wordMeaningSep = new char[] {'-'};
            char[] MeaningOfWordComponents = new char[] {';'};
            // Each decrypted line has the form key-list: the text before the first '-' is the key,
            // and the ';'-separated text after it is the list. For example, abc-ab;ba maps abc to
            // ab and ba.
            string[] bonusWordGroup = SafetyUtils.Decrypt(bonusWordString, "YOUR_KEY").Split('\n');
            // Drops the encrypted text once it is split, because only the lines array is used
            // afterwards.
            bonusWordString = string.Empty;
            foreach (string word in bonusWordGroup)
            {
                string[] wordMeaning = word.Split(wordMeaningSep);
                List<string> meaningList = new List<string>();
                // Text after a second '-' is dropped. A line with no '-', or with nothing after
                // it, keeps an empty list.
                if(wordMeaning.Length > 1 && !wordMeaning[1].Equals(string.Empty)) 
                { 
                    string[] meanings = wordMeaning[1].Split(MeaningOfWordComponents);
                    for (int i = 0; i < meanings.Length; i++)
                    {
                        meaningList.Add(meanings[i]);
                    }
                }
                
                // A repeated key keeps the list from its first line.
                if (!AllLevelBonusWord.ContainsKey(wordMeaning[0]))
                {
                    AllLevelBonusWord.Add(wordMeaning[0], meaningList);
                }
            }
        }
    }

    void initDictionaryThread()
    {
        Thread FetchJsonThread = new Thread(InitDictionary);
        FetchJsonThread.Start();
    }

    void InitDictionary()
    {
        lock (lockedInitDictionary)
        {

            // Expects an array of objects, each with a Word string and a PartOfSpeechMeanings
            // array whose items carry PartOfSpeech and a MeaningList array.
            JSONArray wordArray = JSON.Parse(jsonString).AsArray;

            for (int wordIndex = 0; wordIndex < wordArray.Count; wordIndex++)
            {
                JSONArray PartOfSpeechMeaningItems = wordArray[wordIndex]["PartOfSpeechMeanings"].AsArray;
                PartOfSpeechMeanings word = new PartOfSpeechMeanings();
                word.meaningItems = new PartOfSpeechMeaningItem[PartOfSpeechMeaningItems.Count];
                for (int meaningItemIndex = 0; meaningItemIndex < PartOfSpeechMeaningItems.Count; meaningItemIndex++)
                {

                    PartOfSpeechMeaningItem meaningItem = new PartOfSpeechMeaningItem();
                    meaningItem.PartOfSpeech = (string)PartOfSpeechMeaningItems[meaningItemIndex]["PartOfSpeech"];
                    JSONNode Meanings = PartOfSpeechMeaningItems[meaningItemIndex]["MeaningList"];
                    meaningItem.MeaningList = new string[Meanings.Count];
                    for (int meaningIndex = 0; meaningIndex < Meanings.Count; meaningIndex++)
                    {
                        meaningItem.MeaningList[meaningIndex] = (string)Meanings[meaningIndex];
                    }
                    word.meaningItems[meaningItemIndex] = meaningItem;
                }
                AllWordDictionary.Add((string)wordArray[wordIndex]["Word"], word);
            }
            jsonString = string.Empty;
        }

		
    }

    string getJsonString() {
		TextAsset jsonTextFile = Resources.Load("Data/word_meanings") as TextAsset;
		return jsonTextFile.text;	
		}

    string getBonusWordEncrypyString()
    {
        TextAsset jsonTextFile = Resources.Load("Data/bonus_word") as TextAsset;
        return jsonTextFile.text;
    }

    string getStarWordEncrypyString()
    {
        TextAsset jsonTextFile = Resources.Load("Data/us_special_word") as TextAsset;
        return jsonTextFile.text;
    }

    void initStarWordThread()
    {
        Thread GetStarWordCSVThread = new Thread(InitStarWordHashTable);
        GetStarWordCSVThread.Start();
    }

    void InitStarWordHashTable()
    {
        lock (lockInitStarWord)
        {
            char[] wordMeaningSep = new char[] { '-' };
            string[] starWordGroup = SafetyUtils.Decrypt(starWordJsonString, "YOUR_KEY").Split('\n');
            starWordJsonString = string.Empty;
            foreach (string word in starWordGroup)
            {
                string[] wordMeaning = word.Split(wordMeaningSep);
                string link = string.Empty;
                // Only the part between the first and second '-' becomes the value. Lines without
                // it are skipped rather than stored empty.
                if (wordMeaning.Length > 1 && !wordMeaning[1].Equals(string.Empty))
                {
                    link = wordMeaning[1];
                }

                if (link.Equals(string.Empty))
                    continue;

                // For a repeated key, the first occurrence wins.
                if (!AllStarWords.ContainsKey(wordMeaning[0]))
                {
                    AllStarWords.Add(wordMeaning[0], link);
                }
            }
        }
    }
}


public class PartOfSpeechMeanings
{
    public PartOfSpeechMeaningItem[] meaningItems;

    string _description = string.Empty;
    public string Description {
		get {
			// Built on first read and cached. An empty result leaves the cache empty, so a word
			// with no meanings is rebuilt on every read.
			if (_description.Equals (string.Empty)) { 
				System.Text.StringBuilder builder = new System.Text.StringBuilder ();
				int cnt = 0;
				for (int i = 0; i < meaningItems.Length; i++) {
					for (int j = 0; j < meaningItems [i].MeaningList.Length; j++) {
						cnt++;
						// Numbering runs across all groups. Noun meanings a and b plus verb
						// meaning c give 1.(noun) a, 2.(noun) b and 3.(verb) c, each followed by a
						// blank line.
						builder.Append (cnt.ToString());
						builder.Append (string.Format (".({0}) ", meaningItems [i].PartOfSpeech));
						builder.Append (meaningItems [i].MeaningList [j]);
						builder.Append ("\n");
						builder.Append ("\n");
					}
				}
				_description = builder.ToString ();
			}

			return _description;

		}
	}

	
}

/// <summary>
/// One part-of-speech label with its meanings, as filled by InitDictionary.
/// </summary>
public class PartOfSpeechMeaningItem
{
    public string PartOfSpeech;
    public string[] MeaningList;

    
}
