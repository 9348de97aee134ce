/*
 * Lays out a fixed-column grid of Count() items and shows it with a small pool of view holders
 * instead of one object per item. Every item gets a VirtualView with a precomputed local position,
 * but only items near the visible window carry a holder; holders that scroll out of range are
 * deactivated and pushed on a stack, then popped for items coming into range. Subclasses supply
 * holder creation, binding, the item count and a layout hook. Setup runs first to compute the
 * layout and create holders; Scroll follows the scrollbar value, and NortifyDataSetChange re-syncs
 * after the item count changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Easy.Dev.UI
{
    public abstract class RecycleGrid<T> : MonoBehaviour where T:ViewHolder
	{

        //<predefine>
        public const int no_pos = -1;

        /// <summary>
        /// Number of columns; SetupLayoutInfo divides the item count and the grid width by it, so
        /// it must be at least 1.
        /// </summary>
        public int columes = 2;
        public Vector2 space;
        public Vector4 padding;

        /// <summary>
        /// Only x is computed by SetupLayoutInfo; y is used as configured and drives row heights
        /// and the visible row count.
        /// </summary>
        public Vector2 cellSize2;

        /// <summary>
        /// Full content height in grid units; scrollContentHeight is how much of it exceeds the
        /// view height, or 0 when everything fits.
        /// </summary>
        public float totalHeight;
        public float scrollContentHeight;
        //</predefine>

        //<private vars>
        protected Vector2 halfCellSize;
        protected Vector3 itemLayoutOffset;

        protected int totalRows;
        protected float width, height;

        /// <summary>
        /// Rows that may hold holders at once: the rows that fit the view height plus three spare.
        /// </summary>
        protected int visualRowCount;

        //when any adds call setup
        public float translateY = 0;
        private float firstRowHeight;
        private float otherRowHeight;

        //<object pool>
        private List<T> used = new List<T>();
        /// <summary>
        /// Recycled holders, deactivated and waiting for TakeHolder to reactivate them.
        /// </summary>
        private Stack<T> avaiable = new Stack<T>();
        //</object pool>

        //<virtual view>
        private List<VirtualView> virtualViews = new List<VirtualView>();
        /// <summary>
        /// Virtual views that currently hold a holder; RecycleAndUpdateView tests only these for
        /// leaving the view.
        /// </summary>
        private List<VirtualView> previousVisual = new List<VirtualView>();
        //</virtual view>

        //to recycle and create new highlight view
        private Transform cacheTransform;
        /// <summary>
        /// Scrolled-off row count from the last RecycleAndUpdateView; scrolling that stays within
        /// the same row does no recycling or rebinding.
        /// </summary>
        private int lastRecycleRowCount;
        private List<VirtualView> cacheOutVisual = new List<VirtualView>();
        //</privte vars>

        //<public vars>
        private float normalizedPos = 1f;
        //</public>

        //<abstract> implement following four apis
        public abstract T CreateHolder(Transform parent, int i);

        public abstract void OnBind(T holder, int position);

        public abstract int Count();

        public abstract void LayoutChange();
        //</abstract>



        void Awake()
        {
            //setup width and height
            RectTransform rt = transform as RectTransform;
            // The measured rect size is overwritten just below by a fixed 1080 by 1920 design
            // size, so all layout math uses those numbers whatever the rect is.
            width = rt.rect.width;
            height = rt.rect.height;

            //设计稿宽高
            width = 1080;
            height = 1920;
        }

        /// <summary>
        /// setup info for the grid
        /// </summary>
        public void Setup()
        {
            // Layout values must exist before CreateViews, which uses them for positions, holder
            // sizes and the number of holders to make.
            SetupLayoutInfo();

            CreateViews();
        }

        public float GetLastNormalizePos()
        {
            return normalizedPos;
        }

        public void NortifyDataSetChange()
        {
            // An inactive or disabled grid returns without recomputing anything.
            if (!isActiveAndEnabled)
            {
                return;
            }

            SetupLayoutInfo();

            // Fewer items can shrink the scrollable height below the current offset, so the offset
            // is clamped before views are added or removed.
            if (translateY > scrollContentHeight)
            {
                translateY = scrollContentHeight;
            }

            AppendOrRemoveViews();

            // UpdateTranslate recomputes the offset from the saved scrollbar value, then
            // UpdateViews rebinds every holder in the visible range to its current item.
            UpdateTranslate();
            UpdateViews();
        }

        private void SetupLayoutInfo()
        {
            //spacing each row sholud be id
            int count = Count();
            // Rows round up: 7 items in 2 columns give 3 full rows plus 1, so totalRows is 4.
            totalRows = count / columes;
            if (count % columes != 0)
            {
                totalRows++;
            }

            //cell size.x = (grid width - padding.x padding.z - column space * (columes -1)) / columes
            cellSize2.x = 0;
            // Example with padding.x and padding.z of 20, space.x of 40 and 2 columns: (1080 - 20
            // - 20 - 40) / 2 = 500.
            cellSize2.x = (width - padding.x - padding.z - space.x * (columes - 1)) / columes;
            //padding.y + totalrow * size.y + space.y * (totalrow -1) + padding.w
            totalHeight = padding.y + totalRows * cellSize2.y + (totalRows - 1) * space.y + padding.w;

            // Continuing with 4 rows, cell height 300, space.y 40 and padding 20 top and bottom:
            // 20 + 1200 + 120 + 20 = 1360, below 1920, so scrollContentHeight is 0.
            if (totalHeight > height)
            {
                scrollContentHeight = totalHeight - height;
            }
            else
            {
                scrollContentHeight = 0;
            }

            // The first row ends after top padding plus one cell, and each later row adds spacing
            // plus one cell; ComputeRecycleRowCount steps through rows with these two heights.
            firstRowHeight = padding.y + cellSize2.y;
            otherRowHeight = space.y + cellSize2.y;

            // With cell height 300 this is (int)(1920 / 300) + 3 = 9 rows.
            visualRowCount = ((int)(height / cellSize2.y)) + 3;

            halfCellSize = cellSize2 / 2;
            // Shifts positions computed from the top-left corner so they land correctly when the
            // grid's local origin is at its centre.
            itemLayoutOffset = new Vector3(-width, height) / 2;
        }

        //create and layout views;
        private void CreateViews()
        {
            //setup virtual views' position
            int totalCount = Count();
            // A VirtualView is made for every item, but holders only for the first visualRowCount
            // rows, or for all items if there are fewer.
            for (int i = 0; i < totalCount; i++)
            {
                CreateVirtualView(i);
            }

            //create visual rows
            int count = visualRowCount * columes;

            if (count > totalCount)
            {
                count = totalCount;
            }

            Transform parent = transform;
            for (int i = 0; i < count; i++)
            {
                T holder = CreateHolder(parent, i);
                used.Add(holder);

                VirtualView view = virtualViews[i];
                view.holder = holder;

                previousVisual.Add(view);

                holder.position = i;
                holder.transform.sizeDelta = cellSize2;
                OnBind(holder, i);
            }
        }

        private void AppendOrRemoveViews()
        {
            int totalSize = Count();

            //remove useless
            while (virtualViews.Count > totalSize)
            {
                // Removes from the end, so the remaining items keep their indices; a removed
                // view's holder goes back to the pool.
                int last = virtualViews.Count - 1;

                VirtualView view = virtualViews[last];
                virtualViews.RemoveAt(last);

                if (previousVisual.Contains(view))
                {
                    previousVisual.Remove(view);

                    if (view.holder != null)
                    {
                        Recycle(view.holder);
                    }
                }
            }

            while (virtualViews.Count < totalSize)
            {
                // New views take a pooled holder, or a new one while the grid has fewer than its
                // visible rows hold; the rest start without one, and RecycleAndUpdateView binds
                // them once they come into range.
                VirtualView virtualView = CreateVirtualView(virtualViews.Count);
                if (avaiable.Count > 0 || used.Count < visualRowCount * columes)
                {
                    T holder = avaiable.Count > 0 ? TakeHolder() : CreateHolder(transform, used.Count);
                    // A popped holder is already in used, so only a newly created one is added;
                    // used therefore counts every holder ever made.
                    if (!used.Contains(holder)) used.Add(holder);
                    holder.transform.sizeDelta = cellSize2;
                    virtualView.holder = holder;
                    previousVisual.Add(virtualView);
                }
            }
        }

        private void Recycle(ViewHolder holder)
        {
            var go = holder.transform.gameObject;
            holder.Recycle();
            if(go.activeSelf){
                go.SetActive(false);
            }
            avaiable.Push(holder as T);
        }

        private T TakeHolder()
        {
            // Stack.Pop throws when empty. Both callers check Count first.
            var ins = avaiable.Pop();
            ins.transform.gameObject.SetActive(true);
            return ins;
        }

        private VirtualView CreateVirtualView(int i)
        {
            // Example with 2 columns, cell 500 by 300, space 40 and padding 20: item 3 is row 1,
            // column 1, so x = 20 + 500 + 40 + 250 = 810 and y = -(20 + 300 + 40 + 150) = -510,
            // and the offset (-540, 960) gives (270, 450).
            int row = i / columes;
            int col = i % columes;

            Vector3 position = new Vector3();
            position.x = padding.x + col * cellSize2.x + col * space.x + halfCellSize.x;
            position.y = -(padding.y + row * cellSize2.y + row * space.y + halfCellSize.y);

            position += itemLayoutOffset;

            VirtualView view = new VirtualView();
            view.position = position;

            // The view is appended, so callers pass i equal to the current list length to keep
            // each index matching its item.
            virtualViews.Add(view);

            return view;
        }

        private void UpdateViews()
        {
            // Rebinds only views that already have a holder, from the first row not scrolled off
            // through visualRowCount rows; it never hands out new holders.
            int recycleRowCount = ComputeRecycleRowCount(translateY);

            int startIndex = recycleRowCount * columes;
            int endIndex = startIndex + visualRowCount * columes - 1;

            if (endIndex >= virtualViews.Count)
            {
                endIndex = virtualViews.Count - 1;
            }

            for (int i = startIndex; i <= endIndex; i++)
            {
                ViewHolder holder = virtualViews[i].holder;
                if (holder != null)
                {
                    holder.position = i;
                    OnBind(holder as T, i);
                }
            }
        }

        public void Scroll(float normalizedPos)
        {
            this.normalizedPos = normalizedPos;
            if (UpdateTranslate())
            {
                RecycleAndUpdateView();
            }
        }

        /// <summary>
        /// The scrollbar value starts at 1, the top, giving offset 0; with scrollContentHeight 2000
        /// a value of 0.25 gives an offset of 1500, and the grid transform moves up by that much.
        /// </summary>
        private bool UpdateTranslate()
        {
            //User drad list progress to scrollContentHeight
            float gridTransY = (1 - normalizedPos) * scrollContentHeight;
            
            bool changed = false;
            if (gridTransY != translateY)
            {
                translateY = gridTransY;
                changed = true;
            }

            if (cacheTransform == null)
            {
                cacheTransform = transform;
            }
            cacheGridPos.y = translateY;
            cacheTransform.localPosition = cacheGridPos;

            cacheTransform.localPosition = new Vector3(0, cacheGridPos.y, 0);
            // Returns whether the offset changed, so Scroll skips recycling when the value did not
            // move the grid.
            return changed;
        }
        private Vector3 cacheGridPos = new Vector3(0,0,0);

        private void RecycleAndUpdateView()
        {
            int recycleRowCount = ComputeRecycleRowCount(translateY);
            if (lastRecycleRowCount == recycleRowCount)
            {
                return;
            }
            lastRecycleRowCount = recycleRowCount;

            cacheOutVisual.Clear();

            //find all gone out 
            for (int i = 0; i < previousVisual.Count; i++)
            {
                VirtualView view = previousVisual[i];

                // Views more than a cell's height beyond either edge lose their holder to the pool
                // and are collected for removal.
                if (IsOutParent(view.position))
                {
                    cacheOutVisual.Add(view);

                    Recycle(view.holder);
                    view.holder = null;
                }
            }

            // Removal runs after the scan so previousVisual is not changed while it is being
            // indexed.
            for (int i = 0; i < cacheOutVisual.Count; i++)
            {
                previousVisual.Remove(cacheOutVisual[i]);
            }

            //looking for the first not created view
            int startIndex = lastRecycleRowCount * columes; ;
            // The range runs from the first unscrolled row over visualRowCount rows plus one item,
            // clamped to the last item.
            int endIndex = startIndex + visualRowCount * columes;

            if (endIndex >= virtualViews.Count)
            {
                endIndex = virtualViews.Count - 1;
            }

            //traverse the range and find unused views to bind
            for (int i = startIndex; i <= endIndex; i++)
            {
                VirtualView view = virtualViews[i];

                //bind holder then
                if (!previousVisual.Contains(view)) 
                {
                    // With an empty pool the view stays without a holder; it can get one on a
                    // later row change once other holders are recycled.
                    if (avaiable.Count > 0)
                    {
                        T holder = TakeHolder();
                        holder.position = i;

                        view.holder = holder;

                        previousVisual.Add(view);

                        OnBind(holder, i);
                    }

                }
                else
                {
                    // Views that kept their holder are rebound too, so each in-range holder shows
                    // its current item.
                    OnBind(view.holder as T, i);
                }
            }
        }

        private int ComputeRecycleRowCount(float translateY)
        {
            int recycleRowCount = 0;

            // Example with firstRowHeight 320 and otherRowHeight 340: an offset of 1000 gives 1 +
            // (int)(680 / 340) = 3 rows scrolled off; an offset of 100 gives 0, since the negative
            // quotient truncates to 0 and Max keeps it there.
            if (translateY > firstRowHeight)
            {
                recycleRowCount++;
            }

            int otherRow = Mathf.Max(0, (int)((translateY - firstRowHeight) / otherRowHeight));
            recycleRowCount += otherRow;

            return recycleRowCount;
        }

        private bool IsOutParent(Vector3 localPos)
        {
            // Adding the offset turns the fixed layout y into y within the view, whose centre is 0
            // and whose edges are at plus and minus half the height.
            float nonOffsetPos = localPos.y + translateY;

            float halfHeight = cellSize2.y * 0.5f;

            // A view counts as out only past a one-cell margin: with height 1920 and cell 300, its
            // top must be below -1260 or its bottom above 1260.
            float postiveY = nonOffsetPos + halfHeight;
            float negativeY = nonOffsetPos - halfHeight;

            //create under when a view rect's postive parallel with container negative
            //create upper when a view rect's negative parallel with container postive
            //recycle when rect's postive parallel with scroll negative
            if (postiveY < -height*0.5f - cellSize2.y || negativeY > height*0.5f + cellSize2.y)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// One slot per item: position is fixed when created, and holder is whichever pooled ViewHolder
    /// currently shows that item, or null.
    /// </summary>
    class VirtualView {
        internal Vector3 position;

        private ViewHolder _holder;
        /// <summary>
        /// A non-null value is moved to this view's position right away; null marks the view as
        /// holding nothing.
        /// </summary>
        internal ViewHolder holder {
            set {
                _holder = value;
                if (_holder != null) _holder.transform.localPosition = this.position;
            }

            get {
                return _holder;
            }
        }
    }

    public class ViewHolder
    {
        //transform of the item root;
        public RectTransform transform;

        /// <summary>
        /// Index of the item last bound to this holder, set before each OnBind.
        /// </summary>
        public int position;

        public ViewHolder(RectTransform transform)
        {
            this.transform = transform;
        }

        /// <summary>
        /// Called by the grid's Recycle before the holder is deactivated; the base does nothing.
        /// </summary>
        public virtual void Recycle()
        {

        }
    }
}
