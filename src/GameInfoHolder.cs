/*
 * Keeps the current chapter, series and level in memory and ties them to GameData's stored
 * LastPlayingLevelOrder. Start restores the level from that 1-based order into
 * LevelData.allLevelsData. On completion, saveCompletedLevelInfo snapshots the unlock level and
 * names and advances the order. GoToNextLevel and GoToChapterSelectAction raise
 * BeforeGoToNextLevel and restore the level from the new order; the latter also flags
 * ChapterSelectView when a chapter or series was finished.
 */
using UnityEngine;

public class GameInfoHolder : SingleInstance<GameInfoHolder>
{
    public System.Action onUnlockNewSeries;
    public System.Action onUnlockNewChapter;

    public void UnlockNewSeries()
    {
        if (onUnlockNewSeries != null)
            onUnlockNewSeries();
    }

    public void UnlockNewChapter()
    {
        if (onUnlockNewChapter != null)
            onUnlockNewChapter();
    }

    WordChapter _currentChapter;
    public WordChapter currentChapter
    {
        get{return _currentChapter;}
        set{_currentChapter = value;}
    }

    WordSeries _currentSeries;
    public WordSeries currentSeries
    {
        get{return _currentSeries;}
        set{_currentSeries = value;}
    }

    WordLevel _currentLevel;
    public WordLevel currentLevel
    {
        get{return _currentLevel;}
        set
        {
            // Side effects fire only when replacing an existing level with a different order; the
            // first assignment from null just stores the value.
            if (_currentLevel!= null && _currentLevel.order != value.order)
            {
                // Writing the order may also raise UnlockLevel inside GameData.
                SingleInstance<GameData>.Instance.LastPlayingLevelOrder = value.order;

                SingleInstance<GameData>.Instance.ResetMatchedWord();
                SingleInstance<GameData>.Instance.ResetDictionaryBonus();

                if (onCurrentLevelChange!=null)
                    onCurrentLevelChange();
            }
            _currentLevel = value;
        }
    }
    public WordLevel completedLevel;

    public int lastUnlockLevel;
    public string lastSeriesName;
    public string lastChapterName;

    void Awake()
    {
        SingleInstance<GameInfoHolder>.Instance = this;
    }

    void Start()
    {
        RestorePlayingLevel();
    }

    void RestorePlayingLevel()
    {
        // With 100 levels and order 101 after the last level, the current level is kept unchanged.
        if (SingleInstance<GameData>.Instance.LastPlayingLevelOrder>SingleInstance<LevelData>.Instance.allLevelsData.Count)
            return;

        // The order is 1-based, so order 1 maps to index 0.
        currentLevel =  SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.LastPlayingLevelOrder-1];

        currentSeries = currentLevel.Series;
        currentChapter = currentSeries.Chapter;
    }

    public System.Action onCurrentLevelChange;

    public void saveCompletedLevelInfo()
    {
        completedLevel = currentLevel;
        lastUnlockLevel = SingleInstance<GameData>.Instance.UnlockLevel;
        lastSeriesName = currentSeries.name;
        lastChapterName = currentChapter.package_name;
        // Advancing here lets RestorePlayingLevel load the next level when the player continues.
        SingleInstance<GameData>.Instance.LastPlayingLevelOrder+=1;

        

    }
    
    public void GoToNextLevel()
    {
        SingleInstance<GameEventController>.Instance.BeforeGoToNextLevel();

        RestorePlayingLevel();

    }
    
    public void GoToChapterSelectAction()
    {        
        SingleInstance<GameEventController>.Instance.BeforeGoToNextLevel();

        RestorePlayingLevel();

        // Flags are set only if a new level was unlocked since saveCompletedLevelInfo; a chapter
        // change takes precedence over a series change.
        if (lastUnlockLevel!=SingleInstance<GameData>.Instance.UnlockLevel)
        {
            if (lastChapterName!= currentChapter.package_name)
            {
                ChapterSelectView.FinishChapter = true;
            } 
            else if ( lastSeriesName!=currentSeries.name)
            {
                ChapterSelectView.FinishSeries = true;
            }
        }
    }
}
