// Stand-in for Unity's Application, Time, Debug, LayerMask and script attributes (UnityEngine).
// Settings come from UnityHost.Engine; every frame is 1/60 s scaled by timeScale (realtimeSinceStartup is the wall clock);
// Debug prints to standard output unless unityLogger.logEnabled is false; RequireComponent makes AddComponent add those first.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		public static string persistentDataPath => UnityHost.Engine.PersistentDataPath;
		/// <summary>
		/// Always returns this fixed name; Unity's productName returns the product name set in the
		/// player settings.
		/// </summary>
		public static string productName => "UnityGame";
		/// <summary>
		/// Only two results ever come back here, so ReachableViaCarrierDataNetwork is never
		/// reported, unlike Unity, which can report it.
		/// </summary>
		public static NetworkReachability internetReachability =>
			UnityHost.Engine.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		/// <summary>
		/// Only sets a flag for the host to read; Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit() => UnityHost.Engine.QuitRequested = true;
	}

	public static class Time
	{
		const double Frame = 1.0 / 60;
		internal static double _Time;
		static readonly Stopwatch _Clock = Stopwatch.StartNew();

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; private set; } = (float)Frame;
		public static float time => (float)_Time;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup => (float)_Clock.Elapsed.TotalSeconds;

		internal static void Advance()
		{
			frameCount++;
			deltaTime = (float)(Frame * timeScale);
			_Time += Frame * timeScale;
		}

		internal static void Reset()
		{
			_Time = 0;
			frameCount = 0;
			timeScale = 1f;
			deltaTime = (float)Frame;
		}
	}

	public interface ILogger { bool logEnabled { get; set; } }

	class Logger : ILogger { public bool logEnabled { get; set; } = true; }

	public static class Debug
	{
		public static ILogger unityLogger { get; } = new Logger();

		/// <summary>
		/// The warning or error kind is written into the text as a prefix; Unity leaves the message
		/// text as it is and marks its kind by log type.
		/// </summary>
		static void Write(string kind, object message)
		{
			if (unityLogger.logEnabled) Console.WriteLine(kind + (message ?? "Null"));
		}

		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
	}

	public struct LayerMask
	{
		internal static readonly string[] _Names = new string[32];
		static LayerMask() => Restore();

		internal static void Restore()
		{
			Array.Clear(_Names, 0, 32);
			_Names[0] = "Default"; _Names[1] = "TransparentFX"; _Names[2] = "Ignore Raycast"; _Names[4] = "Water"; _Names[5] = "UI";
		}

		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(_Names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? _Names[layer] ?? "" : "";
	}

	public sealed class SerializeField : Attribute { }
	public sealed class DisallowMultipleComponent : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// min and max are ignored here; Unity's RangeAttribute stores them in its public min and max
	/// fields.
	/// </summary>
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}
}
