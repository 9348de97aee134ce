using UnityEngine;

namespace Easy.Dev
{
    /// <summary>
    /// Size helpers for RectTransform, read from rect and written through sizeDelta.
    /// </summary>
    public static class RectTransformExtensions
    {
        public static float GetWidth(this RectTransform rt)
        {
            return rt.rect.width;
        }

        public static float GetHeight(this RectTransform rt)
        {
            return rt.rect.height;
        }

        public static void SetHeight(this RectTransform rt, float height)
        {
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
        }
    }
}
