/*
 * Debug control that sends the slider value to the ad manager as the banner height, shows it
 * rounded to a whole number, and tells the GUI handler the height changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestBannerHeightControl : MonoBehaviour
{
    [SerializeField]
    Text heightText;
    [SerializeField]
    Slider heightControler;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnValueChange()
    {
        SingleInstance<AdManager>.Instance.UIBannerAdHeight = heightControler.value;
        heightText.text = string.Format("{0:0}", heightControler.value);
        SingleInstance<GUIEventHandler>.Instance.TestAdHeightChange();
    }
}
