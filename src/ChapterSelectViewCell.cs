/*
 * Renders one chapter row: name, background sprite, progress text, completion badge and a tray
 * with one pooled WordSetBtn per series, each marked Complete, Playing or Lock by comparing its
 * level span with GameData's UnlockLevel. SetupCellView fills the row and BeforeReuseCell undoes
 * it, returning buttons to WordSetObjectPool and restoring the fields that setup and the
 * animations change, so a recycled row starts from the same values. ChapterSelectView sets
 * currentPlayingSetBtn through FindCurrentPlayingSeries or FindLastPlayedSeries before calling the
 * unlock animations, which read it. The row also staggers its buttons' appear and disappear calls
 * when the chapter screen opens or closes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterSelectViewCell : MonoBehaviour
{
    public WordChapter chapter;

    #region  Components Unity
    [SerializeField]
    private Image bgImg;
    [SerializeField]
    private Image bgImgColorMask;
    [SerializeField]
    private Text chapterNameText;
     #region 转移动画
    [SerializeField]
    private RectTransform wordSetTrayIMGRt;
    #endregion
    [SerializeField]
    private Transform wordsetGrid;
    [SerializeField]
    private Text chapterProgressText;   //章节进度

    [SerializeField]
    private Image chapterCompletedBadge;
    [SerializeField]
    private Text CompleteChapterText;

    [Header("Completed Animation Component")]
    [SerializeField]
    private RectTransform chapterProgressTextRT;
    [SerializeField]
    private RectTransform CompletedChapterTextRT;
    [SerializeField]
    private CanvasGroup CompletedChapterCanvasGroup;
    [SerializeField]
    private RectTransform CompletedChapterBadgeRt;

    #endregion


    /// <summary>
    /// Null until a Find method matches; ChapterSelectView clears it before moving on to the next
    /// chapter.
    /// </summary>
    public WordSetBtn currentPlayingSetBtn;

    #region mono method

    /// <summary>
    /// These events drive the staggered button calls in onViewWillAppear and onViewWillDisappear.
    /// </summary>
    void Start()
    {
        SelectChapterViewController.Instance.onViewWillAppear+=onViewWillAppear;
        SelectChapterViewController.Instance.onViewWillDisAppear+=onViewWillDisappear;
    }

    //cell复用前清理
    public void BeforeReuseCell()
    {
        // Each tray button has its animation disabled and circle position reset before going back
        // to the pool, then the tray list is emptied so the next setup starts a new tray.
        if (setOnTray.Count > 0)
        {
            foreach (var set in setOnTray)
            {
                //1.先disable
                set.disableAnimationObject();

                //2.重置Position，否则动画被重置播完；之前解决方案是pool回收后必须包含该节点，否则刮黄一片
                set.AnimationCircleRt.anchoredPosition=Vector2.zero;
                
                //归还至cellPool
                SingleInstance<WordSetObjectPool>.Instance.Return(set.gameObject);
            }
            setOnTray.Clear();
        }


        // Restores what setup and the completion animations change: mask alpha 0.5, tray 956x180,
        // progress text on, badge off and opaque white, scales 1, COMPLETE group hidden, badge
        // back at (-31, 66).
        bgImg.sprite=null;
        
        
        var temp = bgImgColorMask.color;
        temp.a=0.5f;
        bgImgColorMask.color=temp;
        
        wordSetTrayIMGRt.sizeDelta=new Vector2(956,180);

        chapterProgressText.enabled=true;
        chapterCompletedBadge.enabled=false;

        chapterCompletedBadge.color=Color.white;
        
        chapterProgressTextRT.localScale=Vector3.one;

        CompletedChapterTextRT.localScale=Vector3.one;
        
        CompletedChapterCanvasGroup.alpha=0f;

        CompletedChapterBadgeRt.anchoredPosition=new Vector2(-31f,66f);

        CompletedChapterBadgeRt.localScale=Vector3.one;

    }

    /// <summary>
    /// Binds the chapter and builds its tray; onEnter true leaves new buttons at zero scale for the
    /// appear animation, false shows them at full scale. A used row needs BeforeReuseCell first,
    /// since buttons are appended without clearing the tray.
    /// </summary>
    public void SetupCellView(WordChapter chapter,bool onEnter=true)
    {
        //check Points
        this.chapter=chapter;
        
        chapterNameText.text=chapter.package_name;

        CompleteChapterText.text=string.Format("{0} {1}",chapter.package_name,"COMPLETE!");
        //switch bgSprite

        var chapterIndex=SingleInstance<ChapterData>.Instance.allChapters.IndexOf(chapter);
        var maxIndex=SelectChapterViewController.Instance.chapterbgSprites.Length-1;

        // Indexes past the sprite array wrap over sprites 1 to maxIndex: with 5 sprites maxIndex
        // is 4, so chapter 7 gets 7%4=3 and chapter 8 gets 0, mapped to 4; sprite 0 is used only
        // by chapter 0.
        if(chapterIndex < SelectChapterViewController.Instance.chapterbgSprites.Length)
        {
            bgImg.sprite=SelectChapterViewController.Instance.chapterbgSprites[chapterIndex];
        }
        else
        {
            bgImg.sprite=SelectChapterViewController.Instance.chapterbgSprites[(chapterIndex%maxIndex)==0?maxIndex:(chapterIndex%maxIndex)];
        }

        // Chapters with fewer than 5 series get a tray 60% of its current width and the badge at
        // (-190, 66); because the width is relative, a second setup without BeforeReuseCell would
        // shrink it again.
        if(chapter.wordSeriesInChapter.Count<5)
        {
            wordSetTrayIMGRt.sizeDelta=new Vector2(wordSetTrayIMGRt.rect.width*0.6f,wordSetTrayIMGRt.rect.height);

            CompletedChapterBadgeRt.anchoredPosition=new Vector2(-190f,66f);

        }

        // While a flag is set the finish layout runs, so the series just finished still shows
        // Playing until the animation advances it.
        if(ChapterSelectView.FinishChapter)
        {
            //number of chapter series have changed, correspond to FinishSeries, setup level status need update
            layoutWordSeriesBtnOnFinishChapter(onEnter);
        }
        else if (ChapterSelectView.FinishSeries)
        {
            layoutWordSeriesBtnOnFinishSeries(onEnter);
        }
        else
        {
            layoutWordSeriesBtnNormal(onEnter);
        }
    }

    #endregion

    #region  subRoutine

    //生成pool集合
    public List<WordSetBtn> setOnTray=new List<WordSetBtn>();


    /// <summary>
    /// Walks the series in order, tracking each one's level span from firstLevelAtChapter. E.g. a
    /// chapter from level 41 with series of 10, 10 and 20 levels and UnlockLevel 55: 41-50 is
    /// Complete, 51-60 Playing, 61-80 Lock. Chapters wholly passed show all Complete with the
    /// badge; chapters not reached hide the progress text and show the mask.
    /// </summary>
    public void layoutWordSeriesBtnNormal(bool onEnter=true)
    {
        var currentPlayingLevel=SingleInstance<GameData>.Instance.UnlockLevel;

        //1.Playing Chapter
        if (currentPlayingLevel >=chapter.firstLevelAtChapter 
            && currentPlayingLevel<=chapter.lastLevelAtChapter)
        {
            chapterProgressText.text=string.Format("{0}-{1}",chapter.firstLevelAtChapter,chapter.lastLevelAtChapter);
            
            var levelIndex=chapter.firstLevelAtChapter-1;

            for (int i = 0; i < chapter.wordSeriesInChapter.Count; i++)
            {
                var firstLevelAtSeries=levelIndex+1;
                var lastLevelAtSeries=levelIndex+chapter.wordSeriesInChapter[i].levels;
                
                if (currentPlayingLevel> lastLevelAtSeries)
                {
                    AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Complete,onEnter);
                }
                else if (currentPlayingLevel < firstLevelAtSeries)
                {
                    AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Lock,onEnter);
                }
                else
                {
                    //播放状态
                    AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Playing,onEnter);
                }

                levelIndex += chapter.wordSeriesInChapter[i].levels;
            }


            #region Update Graphic
            bgImgColorMask.enabled=false;
            #endregion
        }
        //2. Complete Chapter
        else if(currentPlayingLevel > chapter.lastLevelAtChapter)
        {
            chapterProgressText.text="COMPLETE";
            chapterCompletedBadge.enabled=true;
            
            for (int i = 0; i < chapter.wordSeriesInChapter.Count; i++)
            {
                AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Complete,onEnter);
            }

            #region Update Graphic
            bgImgColorMask.enabled=false;
            #endregion
        }
        //3. Lock Chapter
        else
        {
            chapterProgressText.enabled=false;

            for (int i = 0; i < chapter.wordSeriesInChapter.Count; i++)
            {
                AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Lock,onEnter);
            } 

            #region Update Graphic
            bgImgColorMask.enabled=true;
            #endregion
        }

    }

    /// <summary>
    /// A finished chapter is laid out the same way as a finished series.
    /// </summary>
    public void layoutWordSeriesBtnOnFinishChapter(bool onEnter=true)
    {
        layoutWordSeriesBtnOnFinishSeries(onEnter);
    }

    /// <summary>
    /// Same layout as layoutWordSeriesBtnNormal but using UnlockLevel-1, the level just finished:
    /// with UnlockLevel 51 and the series above, 50 lies in 41-50, so that series still shows
    /// Playing; with UnlockLevel 81 the finishing chapter keeps its Playing layout without the
    /// badge, leaving the change to the animations.
    /// </summary>
    public void layoutWordSeriesBtnOnFinishSeries(bool onEnter=true)
    {
        //把下一个关卡的时间提取出来
        var currentPlayingLevel=SingleInstance<GameData>.Instance.UnlockLevel-1;

        //1.Playing Chapter
        if (currentPlayingLevel >=chapter.firstLevelAtChapter 
            && currentPlayingLevel<=chapter.lastLevelAtChapter)
        {
            chapterProgressText.text=string.Format("{0}-{1}",chapter.firstLevelAtChapter,chapter.lastLevelAtChapter);
            
            var levelIndex=chapter.firstLevelAtChapter-1;

            for (int i = 0; i < chapter.wordSeriesInChapter.Count; i++)
            {
                var firstLevelAtSeries=levelIndex+1;
                var lastLevelAtSeries=levelIndex+chapter.wordSeriesInChapter[i].levels;
                
                if (currentPlayingLevel> lastLevelAtSeries)
                {
                    AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Complete,onEnter);
                }
                else if (currentPlayingLevel < firstLevelAtSeries)
                {
                    AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Lock,onEnter);
                }
                else
                {
                    //播放状态
                    AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Playing,onEnter);
                }

                levelIndex += chapter.wordSeriesInChapter[i].levels;
            }

            #region Update Graphic
            bgImgColorMask.enabled=false;
            #endregion
        }
        //2. Complete Chapter
        else if(currentPlayingLevel > chapter.lastLevelAtChapter)
        {
            chapterProgressText.text="COMPLETE";
            chapterCompletedBadge.enabled=true;
            
            for (int i = 0; i < chapter.wordSeriesInChapter.Count; i++)
            {
                AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Complete,onEnter);
            }

            #region Update Graphic
            bgImgColorMask.enabled=false;
            #endregion
        }
        //3. Lock Chapter
        else
        {
            chapterProgressText.enabled=false;

            for (int i = 0; i < chapter.wordSeriesInChapter.Count; i++)
            {
                AddWordSerWithPrefab(chapter.wordSeriesInChapter[i], WordSetState.Lock,onEnter);
            } 

            #region Update Graphic
            bgImgColorMask.enabled=true;
            #endregion
        }
    }

    /// <summary>
    /// Used at the start of the chapter completion animation.
    /// </summary>
    public void updateLayoutFromPlayingToComplete()
    {
        foreach (var set in setOnTray)
        {
            set.SetToComplete();
        }
    }

    //Animator
    public void updateLayoutFromLockedToPlaying()
    {
    }

    /// <summary>
    /// Every tween lasts 0.5 seconds: the COMPLETE label grows from zero and its group then fades
    /// out, the progress text grows in reading COMPLETE, and the badge shrinks from 1.5 to 1 while
    /// fading from half to full alpha. BeforeReuseCell resets each value set here.
    /// </summary>
    public void playCompletedChapterAnimation()
    {
        //cleanupseries--worksetbtns
        updateLayoutFromPlayingToComplete();

        #region completedText animation
        //COMPLETE TEXT Animation Part
        CompletedChapterTextRT.localScale=Vector3.zero;
        CompletedChapterCanvasGroup.alpha=1;
        
        CompletedChapterTextRT.DOScale(Vector3.one,0.5f).OnComplete(()=>
        {
            CompletedChapterCanvasGroup.DOFade(0,0.5f);
        });
        #endregion
        #region progressText animation
        //章节进度文字 -> COMPLETE
        chapterProgressText.text="COMPLETE";
        chapterProgressTextRT.localScale=Vector3.zero;
        chapterProgressTextRT.DOScale(Vector3.one,0.5f);
        #endregion
        #region completedchapterbadge animation
        //章节 -> COMPLETE --- badge

        chapterCompletedBadge.enabled=true;
        chapterCompletedBadge.color=new Color(1,1,1,0.5f);

        //just for spark
        CompletedChapterBadgeRt.localScale=Vector3.one*1.5f;
        CompletedChapterBadgeRt.DOScale(Vector3.one,0.5f);
        //badge  from  transparent -> complete
        chapterCompletedBadge.DOFade(1,0.5f);
        #endregion

    }

    /// <summary>
    /// Fades the lock mask out and pulses the tray to 1.17 and back, 0.3 seconds each way; when the
    /// pulse peaks, currentPlayingSetBtn turns Playing and the progress text is shown, so the
    /// pointer must already be set, as FindCurrentPlayingSeries does first.
    /// </summary>
    public void playStartPlayingChapterAnimation()
    {
        //setonTray -> worksetBtn.setToPlaying
        updateLayoutFromLockedToPlaying();

        
            bgImgColorMask.DOFade(0,0.3f);
            wordSetTrayIMGRt.DOScale(Vector3.one*1.17f,0.3f).OnComplete(()=>
            {
                wordSetTrayIMGRt.DOScale(Vector3.one,0.3f);

                currentPlayingSetBtn.updateViewFromLockedToPlaying();
                //show Chapter progress -- show progress

                chapterProgressText.enabled=true;
                UpdateProgressText();
            });

 
    }

    //播放selectLevelView的动画
    public void unlockNextSeries()
    {
        // Completes the pointed-at button, starts the next one and moves the pointer there; on the
        // tray's last button nothing changes. E.g. pointer at index 1 of 3 buttons: button 1
        // becomes complete, button 2 playing.
        var index=setOnTray.IndexOf(currentPlayingSetBtn);


        //if meeting the last series chapter, nothing is unlocked
        if(index<setOnTray.Count-1)
        {
            currentPlayingSetBtn.updateViewFromPlayingToComplete();

            currentPlayingSetBtn=setOnTray[++index];

            currentPlayingSetBtn.updateViewFromLockedToPlaying();
        }
    }
    #endregion

    //offer inner father method to add and recycle possible      
    private void AddWordSerWithPrefab(WordSeries wordset,WordSetState state,bool onEnter=true)
    {
        // The button is appended under wordsetGrid with its local layout kept (SetParent with
        // false), so the tray order follows wordSeriesInChapter, which unlockNextSeries relies on.
        var set=SingleInstance<WordSetObjectPool>.Instance.New();

        set.transform.SetParent(wordsetGrid, false);

        //onEnter animate from 0 to 1
        set.transform.localScale=(onEnter==false)?Vector3.one:Vector3.zero;

        var btn=set.GetComponent<WordSetBtn>();
        btn.setView(wordset, state);

        setOnTray.Add(btn);
    }


    //call this method convert all scale to 1;
    void setOnTrayScaleToOne()
    {
        // ChapterSelectView calls this by name through Invoke, so renaming it means changing that
        // string too.
        for (int i = 0; i < setOnTray.Count; i++)
        {
            setOnTray[i].GetComponent<RectTransform>().localScale=Vector3.one;
        }
    }

    //event method
    private void onViewWillAppear()
    {
        // Staggers btnAppear 0.15 seconds apart in tray order: 4 buttons appear at 0, 0.15, 0.3
        // and 0.45 seconds.
        int count=setOnTray.Count;
        for (int i = 0; i < count; i++)
        {
            var set = setOnTray[i];
            
            set.Invoke("btnAppear",0.15f*i);
        }
    }

    private void onViewWillDisappear()
    {
        // Reverse order: with 4 buttons the last one disappears at 0 seconds and the first at
        // 0.45.
        int count=setOnTray.Count;
        
        for (int i = count-1; i >= 0; i--)
        {
            var set = setOnTray[i];
            
            set.Invoke("btnDisappear",0.15f*(count-1-i));
        }
    }

    #region need invoke before animation complete,or levelgenerator can`t find next level
    /// <summary>
    /// Finds the button whose series name equals GameInfoHolder's currentSeries and points one
    /// before it, so the following unlockNextSeries completes that earlier button and makes the
    /// match Playing; on the first button it points at the match itself. No match leaves the
    /// pointer unchanged.
    /// </summary>
    public void FindLastPlayedSeries()
    {
        foreach (var setBtn in setOnTray)
		{
            //find current set
            if(setBtn.data.name==SingleInstance<GameInfoHolder>.Instance.currentSeries.name)
            {
                var index=setOnTray.IndexOf(setBtn);
                //变更指针，置灰series对应按钮

                if(index>0)
                {
                    currentPlayingSetBtn=setOnTray[index-1];

                }
                else
                {
                    currentPlayingSetBtn=setBtn;

                }
                break;
            }
		}
        

    }

    /// <summary>
    /// Points at the button whose series name equals GameInfoHolder's currentSeries; if none
    /// matches, the pointer is unchanged.
    /// </summary>
    public void FindCurrentPlayingSeries()
    {
        foreach (var setBtn in setOnTray)
		{
            //find current set
            if(setBtn.data.name==SingleInstance<GameInfoHolder>.Instance.currentSeries.name)
            {
                currentPlayingSetBtn=setBtn;
                break;
            }
		}
    }
    #endregion

    /// <summary>
    /// Shows the chapter's level range, e.g. 41-80, replacing a COMPLETE label.
    /// </summary>
    public void UpdateProgressText()
    {
        chapterProgressText.text=string.Format("{0}-{1}",chapter.firstLevelAtChapter,chapter.lastLevelAtChapter);
    }
}
