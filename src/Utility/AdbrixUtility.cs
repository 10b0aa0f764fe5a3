using IgaworksUnityAOS;

namespace UnityGame.Utility
{
	/// <summary>
	/// Sends events to IGAWorks Adbrix.
	/// </summary>
	public static class AdbrixUtility
	{
		/// <summary>
		/// The first time the player reaches this point.
		/// </summary>
		public static void SendFirstTime(string name)
		{
			IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
		}

		/// <summary>
		/// Each time the player comes back to this point.
		/// </summary>
		public static void SendRetention(string name)
		{
			IgaworksUnityPluginAOS.Adbrix.retention(name);
		}
	}
}
