// Small working replacement of the LoopScrollRect package base (early API with directionSign): a vertical list that keeps cells only for the rows in view and recycles them.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Shows rows [itemTypeStart, itemTypeEnd) of totalCount as copies of prefabSource under content, and
    /// tells each cell its row with SendMessage("ScrollCellIndex", row). The view is this object's own
    /// rect; content.anchoredPosition.y is how far the top of the shown rows lies above the top of the view.
    /// No dragging: the list moves when verticalNormalizedPosition is set (1 = top, 0 = bottom).
    /// </summary>
    public abstract class LoopScrollRect : UIBehaviour
    {
        /// <summary>The cell prefab, copied for each shown row.</summary>
        public GameObject prefabSource;
        /// <summary>Number of rows in the list.</summary>
        public int totalCount;
        /// <summary>How far the rows may overhang the view before an edge row is recycled.</summary>
        public float threshold = 100;
        [SerializeField] RectTransform m_Content;

        protected int directionSign = 0;
        protected GridLayoutGroup m_GridLayout;
        protected int itemTypeStart, itemTypeEnd;

        readonly List<RectTransform> shown = new List<RectTransform>();
        readonly List<float> sizes = new List<float>();
        readonly Stack<RectTransform> pool = new Stack<RectTransform>();
        float normalized = 1;
        bool busy;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected float contentSpacing { get { return m_GridLayout != null ? GetDimension(m_GridLayout.spacing) : 0; } }

        protected override void Awake()
        {
            if (content != null) m_GridLayout = content.GetComponent<GridLayoutGroup>();
        }

        protected override void OnEnable()
        {
            if (shown.Count == 0) RefillCells();
            else Apply();
        }

        /// <summary>1 shows the first rows, 0 the last. Set while disabled, it applies on enable.</summary>
        public float verticalNormalizedPosition
        {
            get { return normalized; }
            set
            {
                if (float.IsNaN(value)) return; // a list shorter than its view has no scroll range
                normalized = Mathf.Clamp01(value);
                if (isActiveAndEnabled) Apply();
            }
        }

        /// <summary>Drops every shown cell and fills the view again at the current position.</summary>
        public void RefillCells()
        {
            if (busy || content == null) return;
            while (shown.Count > 0) Recycle(shown.Count - 1);
            itemTypeStart = itemTypeEnd = 0;
            Apply();
        }

        float ViewHeight { get { return ((RectTransform)transform).rect.height; } }

        float RowSize
        {
            get
            {
                if (shown.Count > 0)
                {
                    float sum = 0;
                    foreach (float s in sizes) sum += s;
                    return sum / shown.Count;
                }
                return prefabSource != null ? GetSize((RectTransform)prefabSource.transform) : 0;
            }
        }

        float ContentTop
        {
            get { return content.anchoredPosition.y; }
            set { content.anchoredPosition = new Vector2(content.anchoredPosition.x, value); }
        }

        float ContentHeight
        {
            get
            {
                float h = 0;
                foreach (float s in sizes) h += s;
                return h;
            }
        }

        // Moves the content to the wanted position, then lets the derived class add and remove rows.
        void Apply()
        {
            if (busy || content == null) return;
            busy = true;
            try { Fill(); }
            finally { busy = false; }
        }

        void Fill()
        {
            float row = RowSize, view = ViewHeight;
            float offset = (1 - normalized) * Mathf.Max(0, totalCount * row - view);
            int first = row > 0 ? Mathf.Max(0, System.Math.Min((int)(offset / row), totalCount - 1)) : 0;
            if (shown.Count > 0 && (offset + view < itemTypeStart * row || offset > itemTypeEnd * row))
                while (shown.Count > 0) Recycle(shown.Count - 1); // a far jump: start over
            if (shown.Count == 0) itemTypeStart = itemTypeEnd = first;
            ContentTop = offset - itemTypeStart * row;
            float width = ((RectTransform)transform).rect.width;
            for (int i = 0; i < 10000; i++)
            {
                float h = ContentHeight;
                var viewBounds = new Bounds(new Vector3(0, -view / 2, 0), new Vector3(width, view, 0));
                var contentBounds = new Bounds(new Vector3(0, ContentTop - h / 2, 0), new Vector3(width, h, 0));
                if (!UpdateItems(viewBounds, contentBounds)) break;
            }
            float y = 0;
            for (int i = 0; i < shown.Count; i++)
            {
                RectTransform cell = shown[i];
                if (cell == null) continue;
                cell.anchoredPosition = new Vector2(cell.anchoredPosition.x, -y - (1 - cell.pivot.y) * cell.rect.height);
                y += sizes[i];
            }
            SortChildren();
        }

        // Puts the shown cells in row order among content's children, as SetAsFirstSibling/SetAsLastSibling
        // would: each is moved out and back in, which appends it (active stays active, so no messages).
        void SortChildren()
        {
            if (!content.gameObject.activeInHierarchy) return;
            int next = 0;
            for (int i = 0; i < content.childCount && next < shown.Count; i++)
                if (content.GetChild(i) == shown[next]) next++;
            if (next == shown.Count) return;
            foreach (RectTransform cell in shown)
            {
                if (cell == null) continue;
                cell.SetParent(null, false);
                cell.SetParent(content, false);
            }
        }

        /// <summary>Shows the row after the last one; returns its size, 0 when there is none.</summary>
        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount || prefabSource == null || content == null) return 0;
            return Show(shown.Count, itemTypeEnd++);
        }

        /// <summary>Shows the row before the first one; the content moves so the other rows stay put.</summary>
        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0 || prefabSource == null || content == null) return 0;
            float size = Show(0, --itemTypeStart);
            ContentTop += size;
            return size;
        }

        /// <summary>Recycles the last row unless it is still in view; returns its size or 0.</summary>
        protected float DeleteItemAtEnd()
        {
            if (shown.Count == 0) return 0;
            float size = sizes[shown.Count - 1];
            if (ContentTop - ContentHeight + size > -ViewHeight) return 0;
            Recycle(shown.Count - 1);
            itemTypeEnd--;
            return size;
        }

        /// <summary>Recycles the first row unless it is still in view; the content moves so the others stay put.</summary>
        protected float DeleteItemAtStart()
        {
            if (shown.Count == 0) return 0;
            float size = sizes[0];
            if (ContentTop - size < 0) return 0;
            Recycle(0);
            itemTypeStart++;
            ContentTop -= size;
            return size;
        }

        float Show(int at, int index)
        {
            RectTransform cell = null;
            while (cell == null && pool.Count > 0) cell = pool.Pop();
            if (cell == null) cell = (RectTransform)Object.Instantiate(prefabSource, content).transform;
            cell.gameObject.SetActive(true);
            shown.Insert(at, cell);
            cell.SendMessage("ScrollCellIndex", index);
            float size = GetSize(cell);
            sizes.Insert(at, size);
            return size;
        }

        void Recycle(int at)
        {
            RectTransform cell = shown[at];
            shown.RemoveAt(at);
            sizes.RemoveAt(at);
            if (cell == null) return;
            cell.gameObject.SetActive(false);
            pool.Push(cell);
        }
    }
}
