// Stand-in for Unity Ads (namespace UnityEngine.Advertisements).
// This is a plain stand-in written for this project: an ad service is not rebuilt. Initialize marks the service
// ready (but for the placements a test lists in NotReady), Show "plays" the ad at once and reports
// ShowResult.Finished to the caller's callback. The calls are recorded in public static fields that tests can read.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        /// <summary>
        /// Called with the result when the ad is over.
        /// </summary>
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>
        /// The game id passed to the last Initialize; null before.
        /// </summary>
        public static string GameId { get; private set; }

        /// <summary>
        /// The placement of every ad shown, oldest first (null for the default placement).
        /// </summary>
        public static readonly List<string> ShownPlacements = new List<string>();

        /// <summary>
        /// Placements that have no ad to show (null for the default placement); a test fills it.
        /// </summary>
        public static readonly List<string> NotReady = new List<string>();

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            GameId = gameId;
            isInitialized = true;
            Debug.Log("Advertisement.Initialize(" + gameId + ")");
        }

        /// <summary>
        /// Whether the default placement can show an ad: once initialized, unless null is in NotReady.
        /// </summary>
        public static bool IsReady()
        {
            return IsReady(null);
        }

        /// <summary>
        /// Whether the placement can show an ad: once initialized, every placement not in NotReady is ready.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return isInitialized && !NotReady.Contains(placementId);
        }

        /// <summary>
        /// Shows the ad: the result is Finished when the service is ready, Failed otherwise, and reaches the
        /// callback at once.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                ShownPlacements.Add(placementId);
                result = ShowResult.Finished;
            }

            Debug.Log("Advertisement.Show(" + placementId + "): " + result);

            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }

        /// <summary>
        /// Back to the state before Initialize, with nothing shown (for tests).
        /// </summary>
        public static void Reset()
        {
            GameId = null;
            isInitialized = false;
            ShownPlacements.Clear();
            NotReady.Clear();
        }
    }
}
