// Stand-in for the GameAnalytics Unity SDK's GameAnalyticsSDK.GameAnalytics (the SDK and its
// servers are not available here): each event call prints one line through UnityEngine.Debug.Log
// instead of sending it, e.g. "GameAnalytics design: Start:Main:L1:0". The SDK's other enums
// (GAAdAction, GAAdType, GAAdError) are in src/GameAnalyticsSDK.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// Direction of a resource event: currency gained (Source) or spent (Sink).
    public enum GAResourceFlowType { Source = 1, Sink = 2 }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics design: " + eventName);
        }

        public static void NewAdEvent(GAAdAction adAction, GAAdType adType, string adSdkName, string adPlacement)
        {
            Debug.Log("GameAnalytics ad: " + adAction + " " + adType + " sdk=" + adSdkName + " placement=" + adPlacement);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("GameAnalytics resource: " + flowType + " " + currency + " "
                + amount.ToString(CultureInfo.InvariantCulture) + " itemType=" + itemType + " itemId=" + itemId);
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Debug.Log("GameAnalytics business: " + currency + " " + amount + " itemType=" + itemType
                + " itemId=" + itemId + " cartType=" + cartType);
        }
    }
}
