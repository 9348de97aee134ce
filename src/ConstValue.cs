/*
 * Game-wide enums and small config structs for ad pacing, daily reward entries, notifications and
 * special offers. The [Serializable] attribute lets Unity serialize these structs as inspector
 * fields.
 */
using System;

public enum WordSetState { Complete, Playing, Lock }

/// <summary>
/// The explicit values 0 and 1 let a direction be stored as an integer or cast back from one.
/// </summary>
public enum PuzzleDirection { Horizontal = 0, Vertical = 1 };

public enum ConstraintType { Top, Bottom } ;

public enum UIAFX { buy_click, close_click , ui_click, play_click, next_click };

[Serializable]
public struct FullAdsConfig
{
    public int afterLevel;
    public int timeRestrict;
    public int everyLevel;
}

[Serializable]
public struct BannerAdsConfig
{
    public int afterLevel;
}

[Serializable]
public struct DailyRewardItem
{
    public string type;
    public int count;
    public float prob;
}

/// <summary>
/// Unlike its neighbours, this struct has no [Serializable] attribute, so Unity's serializer does
/// not handle it.
/// </summary>
public struct NotificationItem
{
    public int AfterDay;
    public string Content;
}

[Serializable]
public struct SpecialOfferInGameConfig
{
    public int CoinsLessThan;
    public int[] LastXLevels;
}

[Serializable]
public struct SpecialOfferInLaunchConfig
{
    public int[] days;
    public int[] timespan;
    public float prob;
}

[Serializable]
public enum SceneType { Home, GamePlay, GameComplete , LevelSelect, ChapterSelect, IAP, Undefined};
