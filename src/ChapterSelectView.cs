/*
 * Drives the chapter list screen. Cells built by the loop list report in through onSetupCell and
 * onReuseCell, so itemCell holds just the chapter cells currently set up, and the view picks from
 * them the chapter containing the unlock level. Each time the screen is about to appear,
 * ActionOnViewWillAppear scrolls to the current chapter and branches on the static FinishChapter
 * and FinishSeries flags. After a completion it runs a timed chain: it locates the cell at 0.2
 * seconds, then at 0.4 seconds plays the chapter or series unlock animation and clears the flag.
 * Meanwhile buttons, Escape and list input are blocked for fixed periods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ChapterSelectView : SingleInstance<ChapterSelectView>, UITableViewDataSource, UITableViewDelegate
{
    #region cacheInstance

    /// <summary>
    /// Switched on by Init, which Start schedules 0.2 seconds after it runs.
    /// </summary>
    [SerializeField]
    private GameObject loopScrollRect;
    [SerializeField]
    private LoopScrollRect scrollRect_loop;

    public GUITableView tableView;

    public ChapterGrid tableGrid;
    
    /// <summary>
    /// Activated by disableScrollViewVerticalScrollFor to cover the list for a set time;
    /// ActionOnViewWillAppear forces it off first so it never stays on from an earlier appearance.
    /// </summary>
    [SerializeField]
    private GameObject blockLayer;
    #endregion


    #region flag for animation
    /// <summary>
    /// Both flags are read here and by ChapterSelectViewCell.SetupCellView to choose a layout, and
    /// FinishChapter wins over FinishSeries wherever both are checked;
    /// UnlockNextChapterOrSeriesOnEnable clears whichever one it handles, so the next appearance
    /// takes the normal path.
    /// </summary>
    public static bool FinishSeries=false;
    public static bool FinishChapter=false;

    #region animation element
    [SerializeField]
    private AnimationCurve curve;
    #endregion
    
    #endregion

    #region  Components Unity
    [SerializeField]
    private Transform ChapterSelectViewListTransform;
    [SerializeField]
    private ChapterSelectViewCell _currentPlayingCell;

    #endregion

    /// <summary>
    /// onSetupCell adds and onReuseCell removes, so chapters scrolled out of view are absent and
    /// every search over this list can come up empty.
    /// </summary>
    public List<ChapterSelectViewCell> itemCell = new List<ChapterSelectViewCell>();

    public ChapterSelectViewCell currentPlayingCell
    {
        get
        {
            return _currentPlayingCell;
        }
        set
        {
            _currentPlayingCell=value;
        }
    }

    #region mono methods
    private void Awake()
    {
        SingleInstance<ChapterSelectView>.Instance=this;
    }

    /// <summary>
    /// Needs the SelectChapterViewController and GuideViewController instances to exist by Start,
    /// since their events are subscribed here.
    /// </summary>
    void Start ()
    {
        Invoke("Init",0.2f);

        SelectChapterViewController.Instance.onViewWillAppear+=ActionOnViewWillAppear;

        SingleInstance<GuideViewController>.Instance.onGuideViewPresent+=onCompleteChapterGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss+=onCompleteChapterGuiViewDismiss;
	}

    /// <summary>
    /// Cancels the pending 2-second re-enable and re-enables at once, so disabling the view inside
    /// that window does not leave WordSetBtn.buttonCanResponse false.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("EnableWordSetBtnResponse");
        EnableWordSetBtnResponse();
    }
    private void Init()
    {
        loopScrollRect.SetActive(true);

        // A second 0.2-second delay, so the current-chapter search runs 0.4 seconds after Start,
        // once the list has been switched on.
        Invoke("FindCurrentPlayingChapter",0.2f);

        //tableGrid程序化，不再需要预设表格视图
    }
    
    private void InittableGrid()
    {
        tableGrid.Attatch();
    }

    private void wakeUptableGrid()
    {
        tableGrid.tableViewDelegate = this;
        tableGrid.gameObject.SetActive(true);
        tableGrid.Setup();

        tableGrid.Attatch();

    }

    private void InitTableView()
    {
        tableView.dataSource=this;
        tableView.tableViewDelegate = this;
    }

    /// <summary>
    /// The listener reruns the current-chapter search after every layout pass of the table.
    /// </summary>
    private void wakeUPTableView()
    {
        //Add listener
        tableView.afterCellLayout+=() => { this.FindCurrentPlayingChapter(); };

        tableView.gameObject.SetActive(true);
    }

    #endregion

    #region data source

    /// <summary>
    /// Builds one cell per chapter straight from the prefab under the list transform, each set up
    /// with onEnter left true, then runs the current-chapter search.
    /// </summary>
    [Obsolete]
    private void AddChapterFromData()
    {  
        for (int i = 0; i < SingleInstance<ChapterData>.Instance.allChapters.Count; i++)
        {
            var cell = Instantiate(SelectChapterViewController.Instance.chapterSelectPrefab);
            cell.transform.SetParent(ChapterSelectViewListTransform,false);

            var cellViewController = cell.GetComponent<ChapterSelectViewCell>();
            
            cellViewController.SetupCellView(SingleInstance<ChapterData>.Instance.allChapters[i]);

            itemCell.Add(cellViewController);
        }
        
        FindCurrentPlayingChapter();
    }
    #endregion

    #region find Section & chapter

    //获取当前章节
    private void FindCurrentPlayingChapter()
    {
        //量少，1条数据简单遍历
        currentPlayingCell=null;
        // Takes the first cell whose chapter's level range contains UnlockLevel, e.g. UnlockLevel
        // 25 with a cell for levels 1-40 selects that cell; if that chapter's cell is not set up,
        // currentPlayingCell stays null and the method stops.
        foreach (var chapterCell in itemCell)
        {
            var chapter=chapterCell.chapter;
            
            if(chapter.firstLevelAtChapter<=SingleInstance<GameData>.Instance.UnlockLevel
                && chapter.lastLevelAtChapter>=SingleInstance<GameData>.Instance.UnlockLevel)
            {
                 currentPlayingCell=chapterCell;
                 break;
            }
        }

        // With FinishChapter set the cell is only selected; with FinishSeries the cell's pointer
        // goes one series back so unlockNextSeries can advance it; otherwise it goes to the
        // current series.
        if(currentPlayingCell==null)
        {
            //no operation
            return;
        }
        else if(FinishChapter)
        {
            //章节完成
            return;
        }
        else if(FinishSeries)
        {
            //系列完成 -> 章节可视范围内的最后一个已经完成的关卡系列
            currentPlayingCell.FindLastPlayedSeries();
        }
        else
        {
            //进入页面默认  -> 当前关卡系列
            currentPlayingCell.FindCurrentPlayingSeries();
        }
    }


    //系列完成时
    private void PrepareForFinishSeriesAnimation()
    {
        //1.order Change for scrollview, decouple 2 scrollview
        //1.1 当前游戏章节置顶之后，滚动条设置

        var targetScrollPosition=Mathf.Min(rowHeight()*SingleInstance<GameInfoHolder>.Instance.currentChapter.indexOfAllChapter,rowHeight()*numbersOfTotalRowCount()-Screen.height);
        // The offset is the current chapter's row top, capped at the largest offset (rows times
        // row height minus screen height), then divided by that largest offset. E.g. 10 chapters,
        // a 1920-pixel screen and chapter index 3: min(1356, 4520-1920=2600) = 1356, giving about
        // 0.52.
        scrollRect_loop.verticalNormalizedPosition=targetScrollPosition/(rowHeight()*numbersOfTotalRowCount()-Screen.height);


        //滚动条归位动画 2.2f
        if (FinishSeries)
        {
            disableScrollViewVerticalScrollFor(2.2f);
        }

        //2. same updateState  play chapter finish animation
        Invoke("FindCurrentPlayingChapter",0.2f);

        // Runs at 0.4 seconds, after the 0.2-second search above has set currentPlayingCell and
        // its series pointer, which the unlock animation reads.
        Invoke("UnlockNextChapterOrSeriesOnEnable",0.4f);
    }

    //章节完成时
    private void FindLastPlayingChapter()
    {
        //量少，1条数据简单遍历
        currentPlayingCell=null;
        foreach (var chapterCell in itemCell)
        {
            var chapter=chapterCell.chapter;
            
            // Uses UnlockLevel-1, the level just finished: UnlockLevel 81 matches a chapter for
            // levels 41-80, so the completed chapter is selected rather than the next one.
            if(chapter.firstLevelAtChapter<=SingleInstance<GameData>.Instance.UnlockLevel-1
                && chapter.lastLevelAtChapter>=SingleInstance<GameData>.Instance.UnlockLevel-1)
            {
                 currentPlayingCell=chapterCell;
                 break;
            }
        }

        if(currentPlayingCell==null)
        {
            //no operation
            return;
        }
        else if(FinishChapter==true)
        {
            //章节完成
            return;
        }
        else if(FinishSeries==true)
        {
            currentPlayingCell.FindLastPlayedSeries();
        }
        else
        {
            currentPlayingCell.FindCurrentPlayingSeries();
        }
    }
    
    private void PrepareForFinishChapterAnimation()
    {
        #region 1. order Change for scrollview, decouple 2 scrollview 
        //1.1 当前游戏章节置顶之后，滚动条设置

        //章节显示不完全的情况
        var targetScrollPosition=Mathf.Min(rowHeight()*(SingleInstance<GameInfoHolder>.Instance.currentChapter.indexOfAllChapter-1),
                                           rowHeight()*numbersOfTotalRowCount()-Screen.height);

        // The target is one row above the completed chapter; for chapter index 0 that is -452,
        // which is clamped to 0.
        if(targetScrollPosition<0)
        {
            //如果章节没有显示满一个屏幕高，且完成章节是第一章，直接返回0
            targetScrollPosition=0;
        }

        scrollRect_loop.verticalNormalizedPosition=targetScrollPosition/(rowHeight()*numbersOfTotalRowCount()-Screen.height);


        //滚动条归位动画 2.2f
        if (FinishChapter)
        {
            disableScrollViewVerticalScrollFor(2.2f);
        }
        #endregion

        #region same updateState  play chapter finish animation
        // The completed chapter's cell is located at 0.2 seconds; at 0.4 seconds
        // UnlockNextChapterOrSeriesOnEnable animates it and moves on to the next chapter.
        Invoke("FindLastPlayingChapter",0.2f);
        #endregion

        Invoke("UnlockNextChapterOrSeriesOnEnable",0.4f);

    }
    
    #endregion

    
    #region  mono method & common method

    public void ActionOnViewWillAppear()
    {
        #region just for sure

        blockLayer.SetActive(false);
        
        #endregion
        
        // Any completion disables UI buttons and word-set buttons for 2 seconds each, so they stay
        // inactive while the completion sequence runs.
        if (FinishSeries || FinishChapter)
        {
            //Release after animation completed
            SingleInstance<UIViewController>.Instance.DisableButtonFor(2f);

            DisableWordSetBtnResponse();
        }

        #region 章节完成
        if (FinishChapter)
        {
            //scroll To last chapter
            PrepareForFinishChapterAnimation();

        }
        #endregion
        
        #region Series Finish
        else if (FinishSeries)
        {
            PrepareForFinishSeriesAnimation();
        }
        #endregion

        #region normal FromBottom to TopState
        else
        {
            //1.order Change for scrollview, decouple 2 scrollview
            //1.1 当前游戏章节置顶之后，滚动条设置

            var targetScrollPosition=Mathf.Min(rowHeight()*SingleInstance<GameInfoHolder>.Instance.currentChapter.indexOfAllChapter,rowHeight()*numbersOfTotalRowCount()-Screen.height);
            // Normal entry uses the same scroll math as the series path, but the search runs at
            // once and the progress text is refreshed here, since no animation will do it.
            scrollRect_loop.verticalNormalizedPosition=targetScrollPosition/(rowHeight()*numbersOfTotalRowCount()-Screen.height);


            //2. change state
            //2.1.依赖于SelectLevelView的GameInfoHolder的游戏状态更新
            //2.2 amount of series guarantee the synchronize
            FindCurrentPlayingChapter();

            //对当前关卡进度单独进行更新
            if(currentPlayingCell!=null)
            { 
                currentPlayingCell.UpdateProgressText();
            }
        }
        #endregion

    }

    //Animation Part
    private void UnlockNextChapterOrSeriesOnEnable()
    {
        #region 章节完成
        // Escape stays disabled for 2.2 seconds while the completed chapter's cell plays its
        // completion animation.
        if (FinishChapter)
        {
            DisableApplicationEscapeFor(2.2f);
            
            if (currentPlayingCell != null)
                currentPlayingCell.playCompletedChapterAnimation();

            // The last chapter has no next chapter to unlock, so only the completion animation
            // plays; nothing plays when the completed chapter's cell is not built.
            if (currentPlayingCell != null && currentPlayingCell.chapter.indexOfAllChapter < SingleInstance<ChapterData>.Instance.allChapters.Count-1)
            {
                //由cell里面定位
                //播放下个章节的，检测实现交给cell, 对chapterselectview的current_cell进行更新
                currentPlayingCell.currentPlayingSetBtn=null;
                // The old cell's pointer is cleared, then the cell containing the new UnlockLevel,
                // the next chapter, becomes current and gets its series pointer.
                foreach (var chapterCell in itemCell)
                {
                    var chapter=chapterCell.chapter;

                    if(chapter.firstLevelAtChapter<=SingleInstance<GameData>.Instance.UnlockLevel
                        && chapter.lastLevelAtChapter>=SingleInstance<GameData>.Instance.UnlockLevel)
                    {
                            currentPlayingCell=chapterCell;
                            break;
                    }
                }

                currentPlayingCell.FindCurrentPlayingSeries();
                // Starts 0.6 seconds later, after the completion animation's 0.5-second tweens;
                // the cell runs it by name through Invoke.
                currentPlayingCell.Invoke("playStartPlayingChapterAnimation",0.6f); //动画耗时0.6秒
            }

            FinishChapter = false;
        }
        #endregion
        
        #region Finish Series
        else if (FinishSeries)
        {
            //addEffect for finish series -> skip to select page. delay
            DisableApplicationEscapeFor(1.5f);


            //addAddition for UnlockSeries
            SingleInstance<GUIEventHandler>.Instance.FinishSeriesAtChapterSelectPage();

            
            // Completes the series that FindLastPlayedSeries pointed at and starts the next one.
            if (currentPlayingCell != null)
                currentPlayingCell.unlockNextSeries();
            
            
            FinishSeries = false;
        }
        #endregion
    }

    /// <summary>
    /// Holds disableEscape true for delay seconds: the handler pushes any change to false back to
    /// true, and EnableApplicationEscape removes the handler before writing false so that write
    /// stays.
    /// </summary>
    private void DisableApplicationEscapeFor(float delay)
    {
        SingleInstance<ApplicationController>.Instance.disableEscape=true;

        SingleInstance<ApplicationController>.Instance.onDisableEscapeValueChanged+=onDisableEscapeValueChanged;

        Invoke("EnableApplicationEscape",delay);
    }

    void onDisableEscapeValueChanged()
    {
        if(SingleInstance<ApplicationController>.Instance.disableEscape==false)
        {
            SingleInstance<ApplicationController>.Instance.disableEscape=true;
        }
    }
    
    
    
    private void EnableApplicationEscape()
    {
        SingleInstance<ApplicationController>.Instance.onDisableEscapeValueChanged-=onDisableEscapeValueChanged;
        SingleInstance<ApplicationController>.Instance.disableEscape=false;
    }

    #region button click response control

    /// <summary>
    /// buttonCanResponse is static, so this blocks every word-set button for 2 seconds, not only
    /// this view's.
    /// </summary>
    private void DisableWordSetBtnResponse()
    {
        WordSetBtn.buttonCanResponse=false;
        Invoke("EnableWordSetBtnResponse", 2f);
    }

    private void EnableWordSetBtnResponse()
    {
        WordSetBtn.buttonCanResponse=true;
    }

    #endregion

    private void disableScrollViewVerticalScrollFor(float delay)
    {
        blockLayer.SetActive(true);
        //尽量不使用coroutine, Lambda也不是必须的，多次出现的地方，尽量提取函数
        Invoke("enableScrollViewVerticalScroll", delay);
    }

    private void enableScrollViewVerticalScroll()
    {
        blockLayer.SetActive(false);
    }

    #endregion

    #region loop cell data source
    
    //行数
    public int numbersOfRowCount()
    {
        return 8;
    }
    
    //总行数
    public int numbersOfTotalRowCount()
    {
        // One row per chapter; the scroll math divides by this count times rowHeight minus the
        // screen height.
        return SingleInstance<ChapterData>.Instance.allChapters.Count;
    }
    
    //超界行数
    public int numbersOfOverBoundRowCount()
    {
        return 2;

    }
    //行高
    public float rowHeight()
    {
        // The scroll-offset math in this class multiplies by this value, so changing it moves
        // every scroll target.
        return 452;

    }
    //行宽
    public float rowWidth()
    {
        return 1080;
    }
    #endregion

    #region loop cell method action
    //component method

    //Reset to origin, Reset animation
    public void onReuseCell(ChapterSelectViewCell cell,int index)
    {
        // Dropping the cell first stops searches from matching a cell about to show another
        // chapter; BeforeReuseCell then returns its buttons to the pool.
        if (itemCell.Contains(cell))
        {
            itemCell.Remove(cell);
        }

        cell.BeforeReuseCell();
    }

    //Behaviour method
    public void onSetupCell(ChapterSelectViewCell cell,int index)
    {
        // Uses onEnter false, so buttons start at full scale instead of waiting to animate in from
        // zero.
        cell.SetupCellView(SingleInstance<ChapterData>.Instance.allChapters[index],false);
        
        // Invoke with zero delay runs on a later frame, after the layout code has placed the new
        // buttons, and sets every button on the tray to full scale.
        cell.Invoke("setOnTrayScaleToOne",0);
        
        // Added only after setup, so searches see the cell with its new chapter.
        itemCell.Add(cell);
    }
    
    #endregion





    private void onCompleteChapterGuideViewPresent(string type)
    {
        // For the FirstCompleteOneScript guide step, gives the current series button its own
        // Canvas with override sorting at order 12 plus a GraphicRaycaster, so it draws at that
        // order and still takes clicks; currentPlayingCell and its currentPlayingSetBtn must be
        // set.
        switch (type)
        {
            case "FirstCompleteOneScript":
            {
                currentPlayingCell.currentPlayingSetBtn.gameObject.AddComponent<Canvas>();

                //always behind the wordselect Button
                currentPlayingCell.currentPlayingSetBtn.gameObject.GetComponent<Canvas>().overrideSorting=true;
                currentPlayingCell.currentPlayingSetBtn.gameObject.GetComponent<Canvas>().sortingOrder=12;

                currentPlayingCell.currentPlayingSetBtn.gameObject.GetComponent<Canvas>().gameObject.AddComponent<GraphicRaycaster>();

            }
            break;

        }
    }

    private void onCompleteChapterGuiViewDismiss(string type)
    {
        // Removes the raycaster and canvas added when the same guide step was presented, returning
        // the button to its parent canvas.
        switch (type)
        {
            case "FirstCompleteOneScript":
            {
                var canvas=currentPlayingCell.currentPlayingSetBtn.gameObject.GetComponent<Canvas>();
                var raycaster=currentPlayingCell.currentPlayingSetBtn.gameObject.GetComponent<GraphicRaycaster>();

                Destroy(raycaster);
                Destroy(canvas);
            }
            break;
            
        }
    }
}
