/*
 * Enums passed to the Google Mobile Ads API for user gender, on-screen ad placement and native ad
 * format.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,  // 0
        Male,     // 1
        Female    // 2
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    /// <summary>
    /// Native ad format types
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate
    }

}
