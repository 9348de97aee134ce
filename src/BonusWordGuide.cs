/*
 * Positions the guide container once at Start: 88.3 up normally, or raised by the banner ad height
 * minus 32.5 when the banner shows, so a 150 height gives 205.8.
 */
using UnityEngine;

public class BonusWordGuide : MonoBehaviour
{

    [SerializeField]
    private RectTransform container;

    // Start is called before the first frame update
    void Start()
    {
        if (SingleInstance<AdController>.Instance.ShouldShowBannerAD)
        {
            container.anchoredPosition = new Vector2(0, 88.3f + SingleInstance<AdManager>.Instance.UIBannerAdHeight - 32.5f);
        }
        else
        {
            container.anchoredPosition = new Vector2(0, 88.3f);
        }
    }

}
