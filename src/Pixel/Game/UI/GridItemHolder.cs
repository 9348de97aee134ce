/*
 * ViewHolder used by ModelGrid whose Recycle and Enable do nothing.
 */
using Easy.Dev.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Pixel.Game.UI
{
    public class GridItemHolder : ViewHolder
    {
        public GridItemHolder(RectTransform root) : base(root)
        {

        }

        public override void Recycle()
        {

        }

        /// <summary>
        /// Writes enabled only when it differs from the wanted value.
        /// </summary>
        private void SafeEnable(MonoBehaviour mono, bool enable)
        {
            if (mono.enabled != enable)
            {
                mono.enabled = enable;
            }
        }

        /// <summary>
        /// Hides an image by making it fully transparent rather than disabling it, so the component
        /// stays enabled either way.
        /// </summary>
        private void SafeActive(Image mono, bool enable)
        {
            if (enable)
            {
                mono.color = Color.white;
            }
            else
            {
                mono.color = Color.clear;
            }

        }

        public void Enable(bool enable)
        {

        }
    }
}
