/*
 * Pairs a pooled grid item with its ChapterSelectViewCell, clearing that cell through
 * BeforeReuseCell whenever the holder is recycled or rebound.
 */
using Easy.Dev.UI;
using UnityEngine;
using UnityEngine.UI;

public class ChapterItemHolder : ViewHolder
{
    public ChapterSelectViewCell itemCell;
    public ChapterGrid grid;

    public ChapterItemHolder(RectTransform root) : base(root)
    {
        itemCell = root.GetComponent<ChapterSelectViewCell>();
    }

    public override void Recycle()
    {
        itemCell.BeforeReuseCell();
    }
}
