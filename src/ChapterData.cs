using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// The chapter → series catalogue, read from Resources/Data/chapters.json:
/// [{"package_name", "series":[{"name","levels","bgimg","digit_color","fill_color"}]}].
/// Levels are numbered 1.. through the series in file order; each level of LevelData gets the name
/// of the series that holds its order (WordLevel.Series looks it up by that name).
/// </summary>
public class ChapterData : SingleInstance<ChapterData>
{
    List<WordChapter> chapters = new List<WordChapter>();

    // The LevelData list whose levels were last given their series names, and its size then.
    List<WordLevel> namedLevels;
    int namedLevelCount;

    /// <summary>
    /// Names the levels' series first when LevelData has (re)filled its list since the last call, so
    /// WordLevel.Series is right whichever of the two woke first.
    /// </summary>
    public List<WordChapter> allChapters
    {
        get
        {
            NameLevelSeries();
            return chapters;
        }
    }

    void Awake()
    {
        SingleInstance<ChapterData>.Instance = this;
        LoadChapters();
        NameLevelSeries();
    }

    void LoadChapters()
    {
        chapters.Clear();
        JSONArray chapterArray = JSON.Parse(Resources.Load<TextAsset>("Data/chapters").text).AsArray;
        int nextLevel = 1;
        for (int i = 0; i < chapterArray.Count; i++)
        {
            JSONNode chapterNode = chapterArray[i];
            WordChapter chapter = new WordChapter();
            chapter.package_name = chapterNode["package_name"];
            chapter.indexOfAllChapter = i;
            chapter.firstLevelAtChapter = nextLevel;
            chapter.wordSeriesInChapter = new List<WordSeries>();

            JSONArray seriesArray = chapterNode["series"].AsArray;
            for (int j = 0; j < seriesArray.Count; j++)
            {
                JSONNode seriesNode = seriesArray[j];
                WordSeries series = new WordSeries();
                series.name = seriesNode["name"];
                series.levels = seriesNode["levels"].AsInt;
                series.bgimg = seriesNode["bgimg"];
                series.digit_color = seriesNode["digit_color"];
                series.fill_color = seriesNode["fill_color"];
                series.wordChapterName = chapter.package_name;
                series.index = j;
                series.firstLevelAtSet = nextLevel;
                nextLevel += series.levels;
                series.lastLevelAtSet = nextLevel - 1;
                chapter.wordSeriesInChapter.Add(series);
            }

            chapter.lastLevelAtChapter = nextLevel - 1;
            chapters.Add(chapter);
        }
    }

    void NameLevelSeries()
    {
        LevelData levelData = SingleInstance<LevelData>.Instance;
        if (levelData == null)
            return;
        List<WordLevel> levels = levelData.allLevelsData;
        if (levels == namedLevels && levels.Count == namedLevelCount)
            return;

        foreach (WordLevel level in levels)
        {
            foreach (WordChapter chapter in chapters)
            {
                foreach (WordSeries series in chapter.wordSeriesInChapter)
                {
                    if (level.order >= series.firstLevelAtSet && level.order <= series.lastLevelAtSet)
                        level.wordSeriesName = series.name;
                }
            }
        }

        namedLevels = levels;
        namedLevelCount = levels.Count;
    }
}
