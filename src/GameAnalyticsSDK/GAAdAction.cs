// Sourced from https://github.com/GameAnalytics/GA-SDK-ANY

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Event progress types.
    /// </summary>
    public enum GAAdAction
    {
        /// <summary>
        /// Default value used when no ad action is set.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The user clicked the ad.
        /// </summary>
        Clicked = 1,

        /// <summary>
        /// The ad is being shown.
        /// </summary>
        Show = 2,

        /// <summary>
        /// An error occured showing the ad.
        /// </summary>
        FailedShow = 3,

        /// <summary>
        /// The user received the reward.
        /// </summary>
        RewardReceived = 4,

        /// <summary>
        /// The ad was requested.
        /// </summary>
        Request = 5,

        /// <summary>
        /// The ad was loaded and it is available to show.
        /// </summary>
        Loaded = 6,
    }
}
