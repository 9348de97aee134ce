/*
 * Serializable data for one series of levels: colours, background image name, level count and
 * level range. Chapter searches all chapters for one whose package_name equals wordChapterName and
 * returns the first chapter when none matches.
 */
using System;
using UnityEngine;

[Serializable]
public class WordSeries
{
    public string wordChapterName;
    public string digit_color;
    public int levels;  //extra info
    public string name;
    public string bgimg;
    public string fill_color;
    public int lastLevelAtSet;
    public int firstLevelAtSet;

    #region new comversion code---prefab

    public  int index;
    public WordChapter Chapter 
    { 
        get 
        {
            foreach (var chapter in SingleInstance<ChapterData>.Instance.allChapters)
            {
                if(chapter.package_name.Equals(wordChapterName))
                {
                    return chapter;
                }
            }

            return SingleInstance<ChapterData>.Instance.allChapters[0];
        } 
    }
    #endregion

}
