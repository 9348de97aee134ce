/*
 * Stretches its RectTransform to fill the parent on Start and overshoots by one unit on every
 * side.
 */
using UnityEngine;

public class ExpandView : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        layoutRect();
    }

    void layoutRect()
    {
        RectTransform trs = GetComponent<RectTransform>();
        trs.anchorMin = Vector2.zero;
        trs.anchorMax = Vector2.one;
        SetRect(trs, -1, -1, -1, -1);
    }

    public static void SetRect(RectTransform trs, float left, float top, float right, float bottom)
    {
        // Positive values inset the rect from that edge; negative values extend it past the
        // parent.
        trs.offsetMin = new Vector2(left, bottom);
        trs.offsetMax = new Vector2(-right, -top);
    }
}
