/*
 * Names the cell's GameObject and its optional Text after the index, and tints its optional Image
 * with a Rainbow colour so indices 0 to 50 sweep the full range.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Callback on LoopScrollView's index changed
/// </summary>
public class ScrollIndexCallback1 : MonoBehaviour
{
    public Image image;
    public Text text;

    // This function will be called when [this] cell scrolls to ui index idx
    // [this] cell's canvas may get modified
    void ScrollCellIndex(int idx)
    {
        var itemName = "Cell " + (idx);
        if (text != null)
        {
            text.text = itemName;
        }

        if (image != null)
        {
            // Indices of 50 and above clamp to progress 1, which wraps to case 0 with f = 0 and
            // gives pure red; negative indices clamp to 0, also red.
            image.color = Rainbow(idx / 50f);
        }

        gameObject.name = itemName;
    }
    
    public static Color Rainbow(float progress)
    {
        progress = Mathf.Clamp01(progress);
        float r = 0f, g = 0f, b = 0f;
        // The range splits into six segments; in each one channel is fixed at 1, another at 0, and
        // the third ramps. Example: progress 0.25 gives i = 1 and f = 0.5, so case 1 returns (0.5,
        // 1, 0).
        int i = (int)(progress * 6);
        float f = progress * 6.0f - i;
        float q = 1 - f;

        switch (i % 6)
        {
            case 0:
                r = 1;
                g = f;
                b = 0;
                break;
            case 1:
                r = q;
                g = 1;
                b = 0;
                break;
            case 2:
                r = 0;
                g = 1;
                b = f;
                break;
            case 3:
                r = 0;
                g = q;
                b = 1;
                break;
            case 4:
                r = f;
                g = 0;
                b = 1;
                break;
            case 5:
                r = 1;
                g = 0;
                b = q;
                break;
        }

        return new Color(r, g, b);
    }
}
