// Stand-in for the analytics service behind the game's CyneVik.Utils.GameAnalytics wrapper (namespace Analytics).
// This is a plain stand-in written for this project: no analytics backend is reached. Each event is recorded in a
// public static list that tests can read, and logged.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Analytics
{
    /// <summary>
    /// One event handed to the service: its kind (e.g. "level_start"), its name and its key/value data.
    /// </summary>
    public class AnalyticsEvent
    {
        public string category;
        public string name;
        public Dictionary<string, object> data;

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.Append(category).Append(": ").Append(name);
            if (data != null && data.Count > 0)
            {
                text.Append(" {");
                bool first = true;
                foreach (KeyValuePair<string, object> pair in data)
                {
                    text.Append(first ? " " : ", ").Append(pair.Key).Append('=').Append(pair.Value);
                    first = false;
                }
                text.Append(" }");
            }
            return text.ToString();
        }
    }

    public static class AnalyticsService
    {
        /// <summary>
        /// Every event logged, oldest first.
        /// </summary>
        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        /// <summary>
        /// Records the event (with a copy of its data) and writes it to the log.
        /// </summary>
        public static void LogEvent(string category, string name, Dictionary<string, object> data)
        {
            AnalyticsEvent analyticsEvent = new AnalyticsEvent
            {
                category = category,
                name = name,
                data = data != null ? new Dictionary<string, object>(data) : new Dictionary<string, object>()
            };
            Events.Add(analyticsEvent);
            Debug.Log("Analytics " + analyticsEvent);
        }

        /// <summary>
        /// Forgets the events logged (for tests).
        /// </summary>
        public static void Reset()
        {
            Events.Clear();
        }
    }
}
