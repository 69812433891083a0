// Sourced from https://github.com/GameAnalytics/GA-SDK-ANY

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Error progress types.
    /// </summary>
    public enum GAAdError
    {
        /// <summary>
        /// Default value used when no ad error is set.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Any error that does not fall under the other error types.
        /// </summary>
        Unknown = 1,

        /// <summary>
        /// Error occurring because there is no connection.
        /// </summary>
        Offline = 2,

        /// <summary>
        /// Indicates that there are no ads to show or load.
        /// </summary>
        NoFill = 3,

        /// <summary>
        /// Indicating an error on the AdProvider's side.
        /// </summary>
        InternalError = 4,

        /// <summary>
        /// Indicating that the request is invalid.
        /// </summary>
        InvalidRequest = 5,

        /// <summary>
        /// Indicating an error precaching asset.
        /// </summary>
        UnableToPrecache = 6,
    }
}
