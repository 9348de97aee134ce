using System;
using UnityEngine;
using GUI.DevPackage;

/// <summary>
/// Analytics bookkeeping kept in PlayerPrefs: the first-launch date and whether the first purchase
/// has been reported.
/// </summary>
public class GUIStatisticalData : SingleInstance<GUIStatisticalData>
{
    const string firstLaunchDateKey = "statistical_first_launch_date";
    const string firstPurchaseDayKey = "statistical_did_report_first_purchase_day";
    const string firstPurchaseLevelKey = "statistical_did_report_first_purchase_level";

    void Awake()
    {
        SingleInstance<GUIStatisticalData>.Instance = this;
        if (!PlayerPrefs.HasKey(firstLaunchDateKey))
            GUIPlayerPrefs.SetDate(firstLaunchDateKey, DateTime.Now.Date);
    }

    public bool didReportFirstPurchaseDay
    {
        get { return GUIPlayerPrefs.GetBool(firstPurchaseDayKey, false); }
        set { GUIPlayerPrefs.SetBool(firstPurchaseDayKey, value); }
    }

    public bool didReportFirstPurchaseLevel
    {
        get { return GUIPlayerPrefs.GetBool(firstPurchaseLevelKey, false); }
        set { GUIPlayerPrefs.SetBool(firstPurchaseLevelKey, value); }
    }

    /// <summary>Whole days since the first launch; 0 on the day of install.</summary>
    public int InstalledDays
    {
        get { return (DateTime.Now.Date - GUIPlayerPrefs.GetDate(firstLaunchDateKey, DateTime.Now).Date).Days; }
    }
}
