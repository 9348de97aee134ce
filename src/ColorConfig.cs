using UnityEngine;
using Easy.Dev.Utils;

/// <summary>
/// Colours of the series being shown: its fill_color, and the text colour that reads on it (deep
/// blue on a light fill, white on a dark one).
/// </summary>
public class ColorConfig : SingleInstance<ColorConfig>
{
    // Fills brighter than this (perceived luminance, 0..1) take deep-blue text.
    const float lightFillLuminance = 0.65f;
    const string defaultThemeColor = "FFFFFF";

    static readonly Color deepBlue = ColorUtils.ParseHtml("1C3A6Bff");
    static readonly Color specialYellow = ColorUtils.ParseHtml("FFC93Cff");

    void Awake()
    {
        SingleInstance<ColorConfig>.Instance = this;
    }

    public Color currentSeriesColor
    {
        get { return FillColor(CurrentSeries()); }
    }

    public Color currentSeriesTextColor
    {
        get { return textColorShouldBeDeepBlue ? deepBlue : Color.white; }
    }

    public bool textColorShouldBeDeepBlue
    {
        get { return textColorShouldBeDeepBlueForSeries(CurrentSeries()); }
    }

    public Color specialYellowFontColor
    {
        get { return specialYellow; }
    }

    /// <summary>
    /// The series' fill_color as six hex digits RRGGBB (no '#'); white for an unknown name.
    /// </summary>
    public string getThemeColor(string seriesName)
    {
        foreach (WordChapter chapter in SingleInstance<ChapterData>.Instance.allChapters)
        {
            foreach (WordSeries series in chapter.wordSeriesInChapter)
            {
                if (series.name == seriesName)
                    return series.fill_color;
            }
        }
        return defaultThemeColor;
    }

    public bool textColorShouldBeDeepBlueForSeries(WordSeries series)
    {
        if (series == null)
            return false;
        Color c = FillColor(series);
        return 0.299f * c.r + 0.587f * c.g + 0.114f * c.b > lightFillLuminance;
    }

    /// <summary>
    /// The chosen series, else the playing level's, else the very first one.
    /// </summary>
    WordSeries CurrentSeries()
    {
        GameInfoHolder info = SingleInstance<GameInfoHolder>.Instance;
        if (info != null && info.currentSeries != null)
            return info.currentSeries;
        if (info != null && info.currentLevel != null)
            return info.currentLevel.Series;
        return SingleInstance<ChapterData>.Instance.allChapters[0].wordSeriesInChapter[0];
    }

    static Color FillColor(WordSeries series)
    {
        return ColorUtils.ParseHtml((series != null ? series.fill_color : defaultThemeColor) + "ff");
    }
}
