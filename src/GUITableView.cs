/*
 * Shows a long vertical list using a fixed pool of recycled cells. Awake sizes the content to
 * total rows times row height and subscribes to scrolling. Start creates one cell per pooled row
 * and stores each starting point in cellsPoint, in the same order as cells. On each scroll change,
 * every cell is placed from its starting point, the scroll offset and its loops count. A cell that
 * passes the top jumps down one pool height and takes an index one pool further on; a cell past
 * the bottom does the reverse, and each index change makes the delegate reuse and set up the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(ScrollRect))]
public class GUITableView : MonoBehaviour
{
    public Action afterCellLayout;

    public UITableViewDataSource dataSource;
    public UITableViewDelegate tableViewDelegate;

    public GameObject cellPrefab;

    public List<GUITableViewCell> cells = new List<GUITableViewCell>();

    public List<Vector2> cellsPoint = new List<Vector2>();
    
    public ScrollRect scrollingRect;
    public RectTransform contentRect;
    public RectTransform itemRect;

    public float itemMoveRange;
    int onScreenItemNumber;
    int lookupIndex = 0;

    #region --- Unity Lifecycle ---

    private void Awake()
    {
        GetDepenence();
        LayoutRect();
        SetupCallback();
    }

    void Start()
    {
        createAllCell();
    }
    #endregion


    void GetDepenence()
    {
    }

    void SetupCallback()
    {
        scrollingRect.onValueChanged.AddListener(onValueChanged);
    }

    void LayoutRect()
    {
        var viewRect = scrollingRect.viewport;
        contentRect.sizeDelta = new Vector2(0, dataSource.numbersOfTotalRowCount() * tableViewDelegate.rowHeight());
        itemRect.sizeDelta = new Vector2(viewRect.rect.width, viewRect.rect.height);
        // Distance the cells travel over a full scroll: for example, 50 rows of 100 in an 800-high
        // viewport gives 5000 - 800 = 4200.
        itemMoveRange = contentRect.rect.height - itemRect.rect.height;
        // Number of rows visible at once, rounded up (800 / 100 = 8); it sets the limit for
        // recycling at the bottom.
        onScreenItemNumber = (int)Mathf.Ceil(scrollingRect.viewport.rect.height / tableViewDelegate.rowHeight());
    }

    #region --- On Demand Loading ---

    public void onValueChanged(Vector2 value)
    {
        // Height of the whole pool, which is how far one recycle moves a cell; 10 rows of 100 give
        // 1000.
        var cellOffset = dataSource.numbersOfRowCount() * tableViewDelegate.rowHeight();
        for (int i = 0; i < cells.Count; i++)
        {
            var cellRect = cells[i].cellRect;
            var localPoint = cellsPoint[i];

            // The cell's position is its starting point plus the scroll travel plus its recycle
            // shifts; at the list's end the scroll term equals the full itemMoveRange.
            cellRect.anchoredPosition = new Vector2(localPoint.x,
                localPoint.y + (1f - scrollingRect.verticalNormalizedPosition) * itemMoveRange + cells[i].loops * cellOffset);

            var anchoredPosition = cellRect.anchoredPosition;
            

            if (anchoredPosition.y > tableViewDelegate.rowHeight() * dataSource.numbersOfOverBoundRowCount() * 1)
            {
                // A cell at the end of the data stays where it is: index 45 plus a pool of 10 is
                // 55, which is at or past 50 rows.
                if (cells[i].indexForCell + dataSource.numbersOfRowCount() >= dataSource.numbersOfTotalRowCount())
                {
                    continue;
                }

                cellRect.anchoredPosition = new Vector2(
                    cellRect.anchoredPosition.x, cellRect.anchoredPosition.y - cellOffset);
                cells[i].loops--;
                cells[i].indexForCell += dataSource.numbersOfRowCount();
            }
            else if (cellRect.anchoredPosition.y 
                < (onScreenItemNumber + 1) * tableViewDelegate.rowHeight() * -1)
            {
                // A cell lower than (onScreenItemNumber + 1) rows below the top moves back up,
                // unless its index would drop below zero.
                if (cells[i].indexForCell - dataSource.numbersOfRowCount() < 0)
                {
                    continue;
                }

                cellRect.anchoredPosition = new Vector2(
                    cellRect.anchoredPosition.x, cellRect.anchoredPosition.y + cellOffset);
                cells[i].loops++;
                cells[i].indexForCell -= dataSource.numbersOfRowCount();
            }
        }
    }
    #endregion

    void createAllCell()
    {
        for (int i = 0; i < dataSource.numbersOfRowCount(); i++)
        {
            var cell = Instantiate(cellPrefab);
            cell.transform.SetParent(itemRect.transform, false);
            cell.GetComponent<RectTransform>().anchoredPosition
                = new Vector2(0, -1 * i * tableViewDelegate.rowHeight());

            cell.GetComponent<RectTransform>().sizeDelta
                = new Vector2(contentRect.rect.width, tableViewDelegate.rowHeight());

            var tableViewCell = cell.AddComponent<GUITableViewCell>();
            cells.Add(tableViewCell);
            // This must be set before indexForCell, because the setter calls the delegate through
            // tableView.
            tableViewCell.tableView = this;
            tableViewCell.indexForCell = i;

            cellsPoint.Add(cell.GetComponent<RectTransform>().anchoredPosition);
        }
        // The callback runs once after the first layout and is then cleared.
        if (afterCellLayout != null)
        {
            afterCellLayout();
            afterCellLayout = null;
        }
    }
}

public class GUITableViewCell : MonoBehaviour
{
    public GUITableView tableView;
    public ChapterSelectViewCell cell;
    public RectTransform cellRect;

    public int loops = 0;

    /// <summary>
    /// Starts at -1 so that the first index assigned, even 0, triggers reuse and setup.
    /// </summary>
    private int _indexForCell = -1;
    public int indexForCell
    {
        get
        {
            return _indexForCell;
        }

        set
        {
            var oldIndex = _indexForCell;
            _indexForCell = value;
            if (oldIndex != value)
            {
                tableView.tableViewDelegate.onReuseCell(cell, _indexForCell);
                tableView.tableViewDelegate.onSetupCell(cell, _indexForCell);
            }
        }
    }

    void Awake()
    {
        // AddComponent runs Awake at once on an active object, so cellRect is set before scrolling
        // reads it.
        cellRect = GetComponent<RectTransform>();
        cell = GetComponent<ChapterSelectViewCell>();
    }
}
