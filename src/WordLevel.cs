/*
 * Serializable data for one level: word list, grid size, order and placed puzzle items. Series
 * searches every chapter's series in order for one whose name equals wordSeriesName and falls back
 * to the first chapter's first series when none matches.
 */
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
    
    public WordSeries Series
    {
        get
        {
            foreach (var chapter in SingleInstance<ChapterData>.Instance.allChapters)
            {
                foreach (var series in chapter.wordSeriesInChapter)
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
