namespace CyneVik
{
	namespace Utils
	{
		/// <summary>
		/// The developer-device switch: on a developer's own device ads are skipped and rewards given at once.
		/// This build knows no developer device, so it is off on every machine, and no key, setting or start
		/// turns it on.
		/// </summary>
		public static class Godmode
		{
			public static bool AmIGod ()
			{
				return false;
			}
		}
	}
}
