/*
 * Uses the same fill logic as AspectRatioFillView, but the target ratio is the RectTransform's own
 * width over height at Start rather than a sprite's. The rect keeps the proportions it was laid
 * out with while being stretched to span its parent on one axis.
 */
using UnityEngine;
using UnityEngine.UI;
using Easy.Dev;

[RequireComponent(typeof(AspectRatioFitter))]
public class AspectScaleRect : MonoBehaviour
{
    private AspectRatioFitter scaleFitter;

    private RectTransform rt;

    private void Awake()
    {
        scaleFitter = GetComponent<AspectRatioFitter>();
        rt = GetComponent<RectTransform>();
    }

    void Start()
    {
        setImageScaleToFillScreen();
    }

    private void setImageScaleToFillScreen()
    {
        float a = Screen.width * 1f / Screen.height;
        float t;
        // Read before the anchors change, so t reflects the authored size, and the fitter then
        // locks the rect to that ratio.
        t = rt.GetWidth() / rt.GetHeight();

        if (a >= t)
        {
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchorMin = new Vector2(0, 0.5f);
            rt.anchorMax = new Vector2(1, 0.5f);
            ExpandView.SetRect(rt, -2, -2, -2, -2);

            scaleFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
        }
        else
        {
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchorMin = new Vector2(0.5f, 0);
            rt.anchorMax = new Vector2(0.5f, 1);
            ExpandView.SetRect(rt, -2, -2, -2, -2);


            scaleFitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
        }
        scaleFitter.aspectRatio = t;
    }
}
