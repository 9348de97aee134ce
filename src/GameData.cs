/*
 * Persists player progress and economy in PlayerPrefs behind properties: coins, brilliance points,
 * per-game combos, unlocked and last-played level, matched and bonus word lists stored as
 * comma-joined strings, the rate flag, and hint and purchase counters. Several setters raise
 * change events so views can refresh. A half-price hint discount runs on a lazily added
 * GUICountDown. StartHalfPriceCountdown halves HintCostMultiply, CardExpiredAction restores it,
 * and CheckCountDown resumes an unexpired discount after a restart. Values also depend on
 * GameConfig (InitCoins, BrillianceNumbers, HintRequiredCoins) and on ChapterData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class GameData : SingleInstance<GameData>
{    
    public Action onHintCostMultiplyChange;

    public Action<long,long> onCountDownUpdateAction;

    public string CountryCode
    {
        get
        {
            if (PlayerPrefs.HasKey("countryCode"))
                return PlayerPrefs.GetString("countryCode", "Unknown");
            return "unknown";
        }
    }

    //Store play Combos that player collect during a game
    const string playingGameCombotKey = "playing_Game_Combo_Key";
    public int PlayingGameCombos
    {
        get { return PlayerPrefs.GetInt(playingGameCombotKey,0); }
        set {
            PlayerPrefs.SetInt(playingGameCombotKey,value);
            if (value>0)
            {
                // Every positive set adds the table entry at index value-1, clamped to the last
                // entry. Example with table [10,20,30]: setting 2 adds 20, and setting 5 adds 30;
                // setting 0 adds nothing.
                PlayingGameBrilliancePoint += SingleInstance<GameConfig>.Instance.BrillianceNumbers.Length<=value-1?SingleInstance<GameConfig>.Instance.BrillianceNumbers[SingleInstance<GameConfig>.Instance.BrillianceNumbers.Length-1]:SingleInstance<GameConfig>.Instance.BrillianceNumbers[value-1];
            }
        }
    }


    //Store play Combos that player collect during a game
    const string playingGameBrilliancePointKey = "playing_Game_Brilliance_Point_Key";
    public int PlayingGameBrilliancePoint
    {
        get { return PlayerPrefs.GetInt(playingGameBrilliancePointKey,0); }
        set {
            PlayerPrefs.SetInt(playingGameBrilliancePointKey,value);
        }
    }

    [SerializeField]
    float _hintCostMultiply = 1;
    public float HintCostMultiply
    {
        get { return _hintCostMultiply; }
        private set {
            _hintCostMultiply = value;
            if (onHintCostMultiplyChange!=null)
                onHintCostMultiplyChange();
        }
    }

    

    void CountDownUpdateAction(long m, long s)
    {
        if (onCountDownUpdateAction!=null)
            onCountDownUpdateAction(m,s);
    }



    GUICountDown _cardActiveCountDown;
    /// <summary>
    /// Created on first access, with its tick and finish events routed to this class.
    /// </summary>
    public GUICountDown CardActiveCountDown
    {
        get
        {
            if (_cardActiveCountDown == null)
            {
                _cardActiveCountDown = gameObject.AddComponent<GUICountDown>();
                _cardActiveCountDown.UpdateAction += CountDownUpdateAction;
                _cardActiveCountDown.FinishCountDownAction += CardExpiredAction;
            }
            return _cardActiveCountDown;
        }
    }

    /// <summary>
    /// Clears both keys so CheckCountDown will not resume the discount. Unity's overloaded null
    /// check treats the destroyed component as null, so the next access adds a fresh one.
    /// </summary>
    void CardExpiredAction()
    {
        HintCostMultiply = 1;
        PlayerPrefs.DeleteKey(HalfPriceCountDownKey);
        PlayerPrefs.DeleteKey(coundDownTimeKey);
        Destroy(CardActiveCountDown);
    }


    const string HalfPriceCountDownKey = "count_down_for_half_price";
    const string coundDownTimeKey = "cound_down_time";

    /// <summary>
    /// Stores the duration under its own key; CheckCountDown treats the presence of
    /// HalfPriceCountDownKey as an unexpired discount and restarts it with that stored duration.
    /// </summary>
    public void StartHalfPriceCountdown(int duration)
    {
        PlayerPrefs.SetInt(coundDownTimeKey, duration);
        HintCostMultiply = 0.5f;
        CardActiveCountDown.GetSetGo(HalfPriceCountDownKey,duration);
    }

    void CheckCountDown()
    {
        if (PlayerPrefs.HasKey(HalfPriceCountDownKey))
        {
            int duration = PlayerPrefs.GetInt(coundDownTimeKey,0);
            StartHalfPriceCountdown(duration);
        }
    }

    public static float priceForHint
    {
        get { return SingleInstance<GameConfig>.Instance.HintRequiredCoins; }
    }

    void Awake()
    {
        SingleInstance<GameData>.Instance = this;
    }

    void Start()
    {
        SingleInstance<GUIEventHandler>.Instance.onRateCompleted += RateCompleted;
        // Delayed by one second before resuming any saved discount.
        Invoke("CheckCountDown", 1f);
    }

    public bool NeverPlayBefore
    {
        // Defaults to 1, so this reads true until something sets it false.
        get{return PlayerPrefs.GetInt("play_before",1) == 1;}
        set{PlayerPrefs.SetInt("play_before",value?1:0);}
    }

    //The game code
    public const string PassKey = "CHANGEME";

    //Store how many level player has unlocked
    const string currentUnlockLevelKey = "current_unlock_level";
    public System.Action onUnlockLevelChange;
    public int UnlockLevel
    {
        get{return PlayerPrefs.GetInt(currentUnlockLevelKey,1);}
        set{
            PlayerPrefs.SetInt(currentUnlockLevelKey,value);
            if (onUnlockLevelChange!=null)
                onUnlockLevelChange();
        }
    }

    //Store Current player Brilliance number
    const string brilliancePointKey = "brilliance_point";
    public System.Action onBrilliancePointChange;
    public int BrilliancePoint
    {
        get{return PlayerPrefs.GetInt(brilliancePointKey,0);}
        private set{
            PlayerPrefs.SetInt(brilliancePointKey,value);
            if (onBrilliancePointChange!=null)
                onBrilliancePointChange();
        }
    }


    public void UpdateBrilliancePoint(int increasement)
    {
        BrilliancePoint += increasement;
    }

    public void UpdateBrilliancePointAfterPlayingANewLevel()
    {
        UpdateBrilliancePoint(PlayingGameBrilliancePoint);
        PlayingGameCombos = 0;
        PlayingGameBrilliancePoint = 0;

    }

    //Store CurrentCoint of Player
    const string playerCointKey = "player_own_coins";
    public System.Action onCoinBalanceChange;
    public float CoinBalance
    {
        // With no saved balance, the value follows GameConfig.InitCoins, so it reflects whichever
        // config has been loaded.
        get{return PlayerPrefs.GetFloat(playerCointKey,SingleInstance<GameConfig>.Instance.InitCoins);}
        private set{
            PlayerPrefs.SetFloat(playerCointKey,value);
            if (onCoinBalanceChange!=null)
                onCoinBalanceChange();
        }
    }

    public void SpendCoin(float cost)
    {
        CoinBalance -= cost;
    }

    public void GetCoin(float increase)
    {
        CoinBalance += increase;
    }

    const string lastPlayingLevelOrderKey = "last_playing_order";
    public int LastPlayingLevelOrder
    {
        get {return PlayerPrefs.GetInt(lastPlayingLevelOrderKey,1);}
        set {
            // In range 1 through the last chapter's last level, the order is stored and raises
            // UnlockLevel if higher: with UnlockLevel 5, setting 6 makes UnlockLevel 6.
            // Out-of-range values are stored without touching UnlockLevel.
            if (value>0 && value<=SingleInstance<ChapterData>.Instance.allChapters[SingleInstance<ChapterData>.Instance.allChapters.Count-1].lastLevelAtChapter )
            {
                PlayerPrefs.SetInt (lastPlayingLevelOrderKey,value);
                if (value>UnlockLevel)
                {
                    UnlockLevel = value;
                }
            }else
            {
                PlayerPrefs.SetInt (lastPlayingLevelOrderKey,value);
            }
        }
    }

    const string unmatchLevelWordKey = "unmatched_level_word";
    public string UnMatchLevelWordString
    {
        get{return PlayerPrefs.GetString(unmatchLevelWordKey,string.Empty);}
        set{PlayerPrefs.SetString(unmatchLevelWordKey,value);}
    }

    const string matchLevelWordKey = "matched_level_word";
    public string MatchLevelWordString
    {
        get{return PlayerPrefs.GetString(matchLevelWordKey,string.Empty);}
        set{PlayerPrefs.SetString(matchLevelWordKey,value);}
    }

    const string bonusDictionaryWordKey = "bonus_Dictionary_Word";
    public string BonusDictionaryWordString
    {
        get{return PlayerPrefs.GetString(bonusDictionaryWordKey,string.Empty);}
        set{PlayerPrefs.SetString(bonusDictionaryWordKey,value);}
    }

    /// <summary>
    /// Joins items with commas: ["CAT","DOG"] gives "CAT,DOG", and an empty list gives an empty
    /// string.
    /// </summary>
    public static string arrayToString(List<string> list)
    {
        if(list.Count==0)
            return string.Empty;

        StringBuilder stringBuilder = new StringBuilder();
        for(int i=0;i<list.Count-1;i++)
        {
            stringBuilder.Append(list[i]);
            stringBuilder.Append(",");
        }
        stringBuilder.Append(list[list.Count-1]);
        return stringBuilder.ToString();
    }
    
    /// <summary>
    /// Inverse of arrayToString: "" gives an empty list, "CAT" gives one item, and "CAT,DOG" gives
    /// two.
    /// </summary>
    public static List<string> stringToList(string str)
    {
        List<string> list = new List<string>();
        if(str.Equals(string.Empty))
            return list;

        if(!str.Contains(","))
        {
            list.Add(str);
            return list;
        }

        string [] spltString = str.Split(',');

        for (int i = 0; i < spltString.Length; i++)
        {
            list.Add(spltString[i]);
        }
        return list;
    }


    /// <summary>
    /// Clears matched words and saved hint state; the unmatched word string is kept.
    /// </summary>
    public void ResetMatchedWord()
    {
        PlayerPrefs.DeleteKey(matchLevelWordKey);
        PlayerPrefs.DeleteKey(HintWordSaveKey);
        PlayerPrefs.DeleteKey(HintWordIndexSaveKey);

    }
    
    public void ResetDictionaryBonus()
    {
        PlayerPrefs.DeleteKey(bonusDictionaryWordKey);
    }
    
    public const string HintWordSaveKey = "save_hint_word";
    public const string HintWordIndexSaveKey = "hint_word_index";


    const string rateFlagKey = "did_rate_flag";
    public bool isRated
    {
        get{return PlayerPrefs.GetInt(rateFlagKey,0) == 1;}
        private set{PlayerPrefs.SetInt(rateFlagKey,value?1:0);}
    }

    /// <summary>
    /// Subscribed in Start to GUIEventHandler.onRateCompleted, the only path that sets isRated.
    /// </summary>
    public void RateCompleted()
    {
        isRated = true;
    }

    public int IAPCount
    {
        get {return PlayerPrefs.GetInt("player_iap_count",0);}
        set {PlayerPrefs.SetInt("player_iap_count",value);}
    }

    public int HintTimes
    {
        get {return PlayerPrefs.GetInt("player_Hint_time",0);}
        set {PlayerPrefs.SetInt("player_Hint_time",value);}
    }

    /// <summary>
    /// Subscribed to onPlayerUseHint by GameEventController.
    /// </summary>
    public void OnHintSuccess()
    {
        HintTimes += 1;
    }

    
    
}
