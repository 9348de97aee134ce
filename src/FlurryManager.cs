// Stands in for the Flurry analytics service, which is not part of this build: each report is
// written to the log instead of being sent.
using UnityEngine;

public class FlurryManager : SingleInstance<FlurryManager>
{
    void Awake()
    {
        SingleInstance<FlurryManager>.Instance = this;
    }

    private void LogEvent(string eventName, string detail = null)
    {
        Debug.Log("[Flurry] " + eventName + (detail == null ? "" : " " + detail));
    }

    public void ReportHintUse()
    {
        LogEvent("HintUse");
    }

    public void ReportFullAdsShow()
    {
        LogEvent("FullAdsShow");
    }

    public void ReportRewardAdsShow()
    {
        LogEvent("RewardAdsShow");
    }

    /// <summary>Called by name through Invoke (AdManager).</summary>
    public void ReportRewardAdsDone()
    {
        LogEvent("RewardAdsDone");
    }

    public void LogPurchaseItem(string productSuffix)
    {
        LogEvent("PurchaseItem", productSuffix);
    }

    public void LogFirstPurchaseDay(int installedDays)
    {
        LogEvent("FirstPurchaseDay", installedDays.ToString());
    }

    public void LogFirstPurchaseLevel(int unlockLevel)
    {
        LogEvent("FirstPurchaseLevel", unlockLevel.ToString());
    }
}
