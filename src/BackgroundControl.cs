using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play screen's background: the bgimg of the series being played, from Resources/Background.
/// Missing art leaves the image blank; imageName still tells which picture belongs there.
/// </summary>
public class BackgroundControl : SingleInstance<BackgroundControl>
{
    [SerializeField]
    private Image background;

    public string imageName { get; private set; }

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
        imageName = series.bgimg;
        background.sprite = Resources.Load<Sprite>("Background/" + series.bgimg);
    }
}
