/*
 * Recycling grid with the same content sizing and scrollbar hookup as ChapterGrid, but it reports
 * exactly one item and its binding changes nothing on the holder, so it lays out and places a
 * single prefab instance.
 */
using Easy.Dev;
using Easy.Dev.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Pixel.Game.UI
{
    public class ModelGrid : RecycleGrid<GridItemHolder>
    {

        public GameObject prefab_item;

        public GameObject viewRoot;

        public ScrollRect scrollRect;
        public RectTransform contentRtf;

        public bool work = false;

        /// <summary>
        /// Call after Setup so totalHeight is computed before the content is sized.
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

        void OnEnable()
        {
        }

        public bool IsVisiable()
        {
            return viewRoot.activeSelf;
        }

        public override void LayoutChange()
        {
            ApplyToContent();
        }

        public override GridItemHolder CreateHolder(Transform parent, int i)
        {
            GridItemHolder itemHolder = new GridItemHolder(Instantiate(prefab_item, parent).transform as RectTransform);
            return itemHolder;
        }

        public override void OnBind(GridItemHolder holder, int position)
        {

        }

        /// <summary>
        /// With one item, totalRows is 1 for any column count, so totalHeight is top padding plus
        /// one cell plus bottom padding.
        /// </summary>
        public override int Count()
        {
            return 1;
        }

    }
}
