// Stand-in for the Wwise Unity integration's AkSoundEngine (global namespace).
// This is a plain stand-in written for this project: a sound device is not rebuilt. It plays nothing; it records
// every event posted and every RTPC value set, in public static collections that tests can read, and returns what
// the API returns (a playing id for a posted event, AKRESULT.AK_Success for a value set).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result codes of the sound engine calls (the ones this stand-in returns).
/// </summary>
public enum AKRESULT
{
    AK_NotImplemented = 0,
    AK_Success = 1,
    AK_Fail = 2
}

public static class AkSoundEngine
{
    /// <summary>
    /// The id a failed PostEvent returns.
    /// </summary>
    public const uint AK_INVALID_PLAYING_ID = 0;

    /// <summary>
    /// One PostEvent call: the event name, the object it was posted on, the id returned.
    /// </summary>
    public class PostedEvent
    {
        public string eventName;
        public GameObject gameObject;
        public uint playingId;
        public int frame;

        public override string ToString()
        {
            return eventName + " on " + (gameObject != null ? gameObject.name : "null");
        }
    }

    /// <summary>
    /// Every event posted, oldest first.
    /// </summary>
    public static readonly List<PostedEvent> PostedEvents = new List<PostedEvent>();

    /// <summary>
    /// The last value set for each RTPC (game parameter) name.
    /// </summary>
    public static readonly Dictionary<string, float> RtpcValues = new Dictionary<string, float>();

    private static uint lastPlayingId = AK_INVALID_PLAYING_ID;

    /// <summary>
    /// Records the event and returns a new playing id; an empty event name fails with AK_INVALID_PLAYING_ID.
    /// </summary>
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return AK_INVALID_PLAYING_ID;
        }

        lastPlayingId++;
        PostedEvents.Add(new PostedEvent
        {
            eventName = eventName,
            gameObject = gameObject,
            playingId = lastPlayingId,
            frame = Time.frameCount
        });
        return lastPlayingId;
    }

    /// <summary>
    /// Records the value of a global game parameter.
    /// </summary>
    public static AKRESULT SetRTPCValue(string rtpcName, float value)
    {
        if (string.IsNullOrEmpty(rtpcName))
        {
            return AKRESULT.AK_Fail;
        }

        RtpcValues[rtpcName] = value;
        return AKRESULT.AK_Success;
    }

    /// <summary>
    /// Names of the events posted, oldest first (a convenience for tests).
    /// </summary>
    public static List<string> PostedEventNames()
    {
        List<string> names = new List<string>();
        foreach (PostedEvent posted in PostedEvents)
        {
            names.Add(posted.eventName);
        }
        return names;
    }

    /// <summary>
    /// Forgets everything recorded (for tests).
    /// </summary>
    public static void Reset()
    {
        PostedEvents.Clear();
        RtpcValues.Clear();
        lastPlayingId = AK_INVALID_PLAYING_ID;
    }
}
