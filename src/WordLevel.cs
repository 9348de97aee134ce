using System;
using UnityEngine;

[Serializable]
public class WordLevel
{
    public string wordSeriesName;
    public string words;
    public int rowLength;
    public int columnLength;        //关卡表格大小
    public int order;               //数据库可做主键

    public WordPuzzleItem[] puzzleItems;   //关卡包含语句
    
    /// <summary>
    /// Searches every series in every chapter on each access. A name with no match quietly returns
    /// the first series of the first chapter.
    /// </summary>
    public WordSeries Series
    {
        get
        {
            var c=SingleInstance<ChapterData>.Instance.allChapters;

            foreach (var chapter in c)
            {
                var ws=chapter.wordSeriesInChapter;
                foreach (var series in ws)
                {
                    if(series.name.Equals(wordSeriesName))
                    {
                        return series;
                    }
                }

            }

            return SingleInstance<ChapterData>.Instance.allChapters[0].wordSeriesInChapter[0];
        }

    }
}
