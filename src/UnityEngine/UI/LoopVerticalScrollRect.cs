/*
 * Vertical specialization of LoopScrollRect that supplies y-axis sizes and vectors and decides,
 * from view and content bounds, when to create or delete items at either end. GetSize measures one
 * item as the content spacing plus either the grid cell height or the item's preferred height.
 * UpdateItems fills gaps where the viewport runs past the content and trims content running past
 * the viewport by more than threshold, handling the bottom edge and then the top.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Loop Vertical Scroll Rect", 51)]
    [DisallowMultipleComponent]
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            float size = contentSpacing;
            if(m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.y;
            }
            else
            {
                size += LayoutUtility.GetPreferredHeight(item);
            }
            return size;
        }
        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }
        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override void Awake()
        {
            base.Awake();

            // Sets the direction to -1 for the vertical axis; only fixed-column-count grid layouts
            // are accepted, and any other constraint is logged as an error.
            directionSign = -1;
            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();

            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            
            // Example with view bottom at -500, content bottom at -300 and 120-unit items: the
            // first item makes the total 120, -500 is still below -420 so a second is added, then
            // -500 is not below -540 and the loop stops.
            if (viewBounds.min.y < contentBounds.min.y)
            {
                float size = NewItemAtEnd();
                float totalSize = size;
                // A returned size of 0 means no item was added, which ends the loop.
                while (size > 0 && viewBounds.min.y < contentBounds.min.y - totalSize)
                {
                    size = NewItemAtEnd();
                    totalSize += size;
                }
                if (totalSize > 0)
                    changed = true;
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                // Trimming waits until content runs past the view by more than threshold, so small
                // movements near the edge do not delete items.
                float size = DeleteItemAtEnd();
                float totalSize = size;
                while (size > 0 && viewBounds.min.y > contentBounds.min.y + threshold + totalSize)
                {
                    size = DeleteItemAtEnd();
                    totalSize += size;
                }
                if (totalSize > 0)
                    changed = true;
            }

            // The top edge is handled independently of the bottom, so a single call may add or
            // remove items at both ends.
            if (viewBounds.max.y > contentBounds.max.y)
            {
                float size = NewItemAtStart();
                float totalSize = size;
                while (size > 0 && viewBounds.max.y > contentBounds.max.y + totalSize)
                {
                    size = NewItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0)
                    changed = true;
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                float size = DeleteItemAtStart();
                float totalSize = size;
                while (size > 0 && viewBounds.max.y < contentBounds.max.y - threshold - totalSize)
                {
                    size = DeleteItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0)
                    changed = true;
            }
            
            // True when any item was added or removed at either end.
            return changed;
        }
    }
}
