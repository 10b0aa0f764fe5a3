// Stand-in for the IGAWorks Adbrix analytics SDK for Android (not rebuilt here): prints each call.
using System;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin() => Console.WriteLine("[Adbrix] InitPlugin");

		public static class Common
		{
			public static void startApplication() => Console.WriteLine("[Adbrix] startApplication");
			public static void startSession() => Console.WriteLine("[Adbrix] startSession");
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name) => Console.WriteLine("[Adbrix] firstTimeExperience " + name);
			public static void retention(string name) => Console.WriteLine("[Adbrix] retention " + name);
		}
	}
}
