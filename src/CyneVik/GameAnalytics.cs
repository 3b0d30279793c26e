using System.Collections.Generic;
using Analytics;
using UnityEngine;

namespace CyneVik
{
	namespace Utils
	{
		/// <summary>
		/// The game's analytics wrapper: builds event data from key/value pairs and hands each event to the
		/// analytics service. Level events carry the name of the level started last.
		/// </summary>
		public static class GameAnalytics
		{
			private static string currentLevel;
			private static float levelStartTime;

			/// <summary>
			/// Turns alternating keys and values into event data: Data("Level", 3, "Reward", 50). A key is
			/// used by its text; a key left without a value gets null; a later key replaces an earlier one.
			/// </summary>
			public static Dictionary<string, object> Data (params object[] keyValues)
			{
				var data = new Dictionary<string, object> ();
				if (keyValues == null) {
					return data;
				}

				for (int i = 0; i < keyValues.Length; i += 2) {
					if (keyValues [i] == null) {
						Debug.LogWarning ("GameAnalytics.Data: a null key at " + i + " is skipped.");
						continue;
					}
					data [keyValues [i].ToString ()] = i + 1 < keyValues.Length ? keyValues [i + 1] : null;
				}
				return data;
			}

			public static void OnAdStart (string adNetwork, string adType)
			{
				AnalyticsService.LogEvent ("ad_start", adType, Data ("Network", adNetwork, "Type", adType));
			}

			public static void OnBuyItem (string item, Dictionary<string, object> data)
			{
				AnalyticsService.LogEvent ("buy_item", item, data);
			}

			public static void OnCustomEvent (string eventName, Dictionary<string, object> data)
			{
				AnalyticsService.LogEvent ("custom", eventName, data);
			}

			/// <summary>
			/// A custom event inside the current level; the level name is added as "Level".
			/// </summary>
			public static void OnLevelCustomEvent (string eventName, Dictionary<string, object> data)
			{
				AnalyticsService.LogEvent ("level_custom", eventName, WithLevel (data));
			}

			/// <summary>
			/// Remembers the level as the current one until it finishes or is quit.
			/// </summary>
			public static void OnLevelStart (string levelName, Dictionary<string, object> data)
			{
				currentLevel = levelName;
				levelStartTime = Time.time;
				AnalyticsService.LogEvent ("level_start", levelName, data);
			}

			/// <summary>
			/// The current level ended; its name is added as "Level" and its play time in seconds as "Duration".
			/// </summary>
			public static void OnLevelFinish (Dictionary<string, object> data)
			{
				LogLevelEnd ("level_finish", data);
			}

			/// <summary>
			/// The player left the current level; as OnLevelFinish.
			/// </summary>
			public static void OnLevelQuit (Dictionary<string, object> data)
			{
				LogLevelEnd ("level_quit", data);
			}

			private static void LogLevelEnd (string category, Dictionary<string, object> data)
			{
				var levelData = WithLevel (data);
				if (currentLevel != null) {
					levelData ["Duration"] = Time.time - levelStartTime;
				}
				AnalyticsService.LogEvent (category, currentLevel, levelData);
				currentLevel = null;
			}

			private static Dictionary<string, object> WithLevel (Dictionary<string, object> data)
			{
				var levelData = data != null ? new Dictionary<string, object> (data) : new Dictionary<string, object> ();
				if (currentLevel != null && !levelData.ContainsKey ("Level")) {
					levelData ["Level"] = currentLevel;
				}
				return levelData;
			}
		}
	}
}
