// Stand-in for the Tapsell mediation SDK's rewarded ads (Tapsell.Mediation; the SDK and its ad
// network are not available here). Every answer comes on a later frame through
// UnityEngine.Engine.Later, as the SDK's callbacks would: a request succeeds with a fresh ad id, and showing that ad reports impression, then rewarded, then closed (Completed).
// Showing an id that was not handed out by a request, or was already shown, reports a show failure.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapsell.Mediation
{
    public static class Tapsell
    {
        private static int lastAdNumber;
        private static readonly HashSet<string> readyAds = new HashSet<string>();

        /// Answers onSuccess with a fresh ad id on the next frame (onFailure is never called).
        public static void RequestRewardedAd(string zoneId, Action<string> onSuccess, Action onFailure)
        {
            lastAdNumber++;
            string adId = "rewarded-ad-" + lastAdNumber;
            readyAds.Add(adId);
            Engine.Later(() => onSuccess?.Invoke(adId));
        }

        /// On the next frame: impression, rewarded, closed(Completed) for a requested ad (onClick is
        /// never called: nobody clicks); onFailed for any other id.
        public static void ShowRewardedAd(string adId, Action onImpression, Action onClick,
            Action<Show.ShowCompletionState> onClosed, Action<string> onFailed, Action onRewarded)
        {
            bool ready = adId != null && readyAds.Remove(adId);
            Engine.Later(() =>
            {
                if (!ready)
                {
                    onFailed?.Invoke("no ad ready with id " + adId);
                    return;
                }
                onImpression?.Invoke();
                onRewarded?.Invoke();
                onClosed?.Invoke(Show.ShowCompletionState.Completed);
            });
        }
    }
}

namespace Tapsell.Mediation.Show
{
    public enum ShowCompletionState { Completed }
}
