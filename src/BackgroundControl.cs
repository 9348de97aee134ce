using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play screen's background: the bgimg of the series being played, from Resources/Background.
/// </summary>
public class BackgroundControl : SingleInstance<BackgroundControl>
{
    [SerializeField]
    private Image background;

    void Awake()
    {
        SingleInstance<BackgroundControl>.Instance = this;
        if (background == null)
            background = GetComponent<Image>();
    }

    public void SetBackgrounImage()
    {
        GameInfoHolder info = SingleInstance<GameInfoHolder>.Instance;
        WordSeries series = info.currentSeries != null ? info.currentSeries : info.currentLevel.Series;
        background.sprite = Resources.Load<Sprite>("Background/" + series.bgimg);
    }
}
