/*
 * Logs the ScrollRect's position on every scroll change, with y flipped so 0 means the top and 1
 * the bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TestScrollView : MonoBehaviour
{
    ScrollRect scrollingRect;
    // Start is called before the first frame update
    void Start()
    {
        scrollingRect = GetComponent<ScrollRect>();
        SetupCallback();
    }

    void SetupCallback()
    {
        scrollingRect.onValueChanged.AddListener(onValueChanged);
    }

    void onValueChanged(Vector2 value)
    {
        // The first log uses the event value and the second reads the component, so the two can be
        // compared.
        Debug.LogError("scrollingRect value: " + new Vector2(value.x , 1f - value.y).ToString());
        Debug.LogError("verticalNormalizedPosition" + (1f - scrollingRect.verticalNormalizedPosition).ToString());
    }
}
