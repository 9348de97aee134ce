/*
 * Positions the container once at Start from ScaleControl.currentRatio: below 1 the y is computed
 * from the ratio, otherwise the existing y is scaled by it.
 */
using UnityEngine;

public class UseShuffleGuide : MonoBehaviour
{

    [SerializeField]
    private RectTransform container;

    // Start is called before the first frame update
    void Start()
    {
        if (ScaleControl.currentRatio < 1.0f)
        {
            // Example: a ratio of 0.9 gives (1728 - 140) * 0.5494506, about 872.5.
            var diff = (ScaleControl.currentRatio * 1920 - 140);
            var visible_cards_height = diff * 0.5494506f;
            container.anchoredPosition = new Vector2(0, visible_cards_height);
        }
        else
        {
            container.anchoredPosition = new Vector2(0, container.anchoredPosition.y * ScaleControl.currentRatio);
        }
    }

}
