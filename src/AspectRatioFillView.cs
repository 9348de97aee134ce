/*
 * Sizes an Image so its sprite keeps its own aspect ratio while spanning the parent's full width
 * or full height. Awake caches the fitter, Image and RectTransform. Start, which Unity runs after
 * every Awake, does the layout only when a sprite is assigned, and passes the sprite's ratio to
 * the AspectRatioFitter.
 */
using UnityEngine;
using UnityEngine.UI;
using Easy.Dev;

[RequireComponent(typeof(AspectRatioFitter))]
public class AspectRatioFillView : MonoBehaviour
{
    private AspectRatioFitter scaleFitter;
    private Image img;

    private RectTransform rt;

    private void Awake()
    {
        scaleFitter = GetComponent<AspectRatioFitter>();
        img = GetComponent<Image>();
        rt = GetComponent<RectTransform>();
    }

    void Start()
    {
        if (img.sprite != null)
        {
            setImageScaleToFillScreen();
        }
    }

    private void setImageScaleToFillScreen()
    {
        float a = Screen.width * 1f / Screen.height;
        float t;
        t = img.sprite.rect.width / img.sprite.rect.height;

        // Example: a 1920x1080 screen gives a ≈ 1.78 and a 4:3 sprite gives t ≈ 1.33, so this
        // branch spans the width and the height becomes width / 1.33.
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
            // A narrower screen spans the full height instead, and the width becomes height × t.
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchorMin = new Vector2(0.5f, 0);
            rt.anchorMax = new Vector2(0.5f, 1);
            ExpandView.SetRect(rt, -2, -2, -2, -2);
            scaleFitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
        }
        scaleFitter.aspectRatio = t;
    }
}
