/*
 * Fills the recycling grid with chapter cells: each pooled holder wraps a cell instantiated from
 * prefab_item, the item count comes from the chapter list, and binding resets the cell before
 * tableViewDelegate fills it for its position.
 */
using Easy.Dev;
using Easy.Dev.UI;
using UnityEngine;
using UnityEngine.UI;

public class ChapterGrid : RecycleGrid<ChapterItemHolder>
{

    public GameObject prefab_item;

    public GameObject viewRoot;

    public ScrollRect scrollRect;
    public RectTransform contentRtf;
    public UITableViewDelegate tableViewDelegate;

    public bool work = false;

    /// <summary>
    /// Call after the grid's Setup, since ApplyToContent sizes the content from the totalHeight
    /// computed there; afterwards scrollbar changes drive Scroll.
    /// </summary>
    public void Attatch()
    {
        ApplyToContent();
        scrollRect.verticalScrollbar.onValueChanged.AddListener(Scroll);
    }

    public void ApplyToContent()
    {
        contentRtf.SetHeight(totalHeight);
    }

    public bool IsVisiable()
    {
        return viewRoot.activeSelf;
    }

    public override void LayoutChange()
    {
        ApplyToContent();
    }

    public override ChapterItemHolder CreateHolder(Transform parent, int i)
    {
        ChapterItemHolder itemHolder = new ChapterItemHolder(Instantiate(prefab_item, parent).transform as RectTransform);
        itemHolder.grid = this;
        return itemHolder;
    }

    public override void OnBind(ChapterItemHolder holder, int position)
    {
        holder.Recycle();
        tableViewDelegate.onSetupCell(holder.itemCell, position);
    }

    public override int Count()
    {
        return SingleInstance<ChapterData>.Instance.allChapters.Count;
    }

}
