/*
 * Serializable record for one chapter: its display name, position among all chapters, series list
 * and first and last level.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WordChapter
{
    public List<WordSeries> wordSeriesInChapter;

    public string package_name;
    public int indexOfAllChapter;

    //Cache value from WordSeries;
    public int lastLevelAtChapter;
    public int firstLevelAtChapter;
}
