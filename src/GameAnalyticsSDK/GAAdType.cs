// Sourced from https://github.com/GameAnalytics/GA-SDK-ANY

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Ad type.
    /// </summary>
    public enum GAAdType
    {
        /// <summary>
        /// Default value used when no ad type is set.
        /// </summary>
        Undefined = 0,
        Video = 1,
        RewardedVideo = 2,
        Playable = 3,
        Interstitial = 4,
        OfferWall = 5,
        Banner = 6,
    }
}
