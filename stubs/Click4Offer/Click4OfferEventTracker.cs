// Stand-in for the Click4Offer event tracker SDK (Click4OfferEventTracker, global namespace).
// This is a plain stand-in written for this project: no tracking service is reached. Each event is recorded in a
// public static list that tests can read, and logged.
using System.Collections.Generic;
using UnityEngine;

public static class Click4OfferEventTracker
{
    /// <summary>
    /// Every event sent, oldest first.
    /// </summary>
    public static readonly List<string> SentEvents = new List<string>();

    public static void SendEvent(string eventName)
    {
        SentEvents.Add(eventName);
        Debug.Log("Click4Offer event: " + eventName);
    }

    /// <summary>
    /// Forgets the events sent (for tests).
    /// </summary>
    public static void Reset()
    {
        SentEvents.Clear();
    }
}
