using System.Collections.Generic;
using System.Globalization;

namespace CyneVik
{
	namespace RemoteConfigUtils
	{
		/// <summary>
		/// Values tuned from a remote config service, read by key with a default for a key the service did not
		/// send. This build fetches nothing, so the store stays empty and every read answers its default.
		/// </summary>
		public static class RemoteConfig
		{
			private static readonly Dictionary<string, string> values = new Dictionary<string, string> ();

			public static int GetInt (string key, int defaultValue)
			{
				string text;
				int value;
				if (values.TryGetValue (key, out text)
					&& int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
					return value;
				}
				return defaultValue;
			}

			public static bool GetBool (string key, bool defaultValue)
			{
				string text;
				bool value;
				if (values.TryGetValue (key, out text) && bool.TryParse (text, out value)) {
					return value;
				}
				return defaultValue;
			}
		}
	}
}
