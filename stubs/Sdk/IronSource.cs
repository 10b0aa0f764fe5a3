// Stand-in for the IronSource ads SDK (not rebuilt here): prints each call and raises its events.
using System;
using UnityEngine;
using UnityHost;

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
	public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
	public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");
	public static readonly IronSourceBannerSize RECTANGLE = new IronSourceBannerSize("RECTANGLE");
	public string Description { get; }
	private IronSourceBannerSize(string description) { Description = description; }
	public override string ToString() => Description;
}

public enum IronSourceBannerPosition { TOP = 1, BOTTOM = 2 }

public class IronSourcePlacement { }

public class IronSourceError { }

public static class IronSourceEvents
{
	public static event Action onBannerAdLoadedEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	private static Action<bool> _Availability;

	/// <summary>A handler added after init hears the current availability on the next frame.</summary>
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent
	{
		add { _Availability += value; if (IronSourceSwitch.Initialised) IronSource.Agent.Later(announce: true); }
		remove { _Availability -= value; }
	}

	internal static void Raise(string name)
	{
		Console.WriteLine("[IronSource] " + name);
		switch (name) {
			case nameof(onBannerAdLoadedEvent): onBannerAdLoadedEvent?.Invoke(); break;
			case nameof(onRewardedVideoAdOpenedEvent): onRewardedVideoAdOpenedEvent?.Invoke(); break;
			case nameof(onRewardedVideoAdRewardedEvent): onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement()); break;
			case nameof(onRewardedVideoAdClosedEvent): onRewardedVideoAdClosedEvent?.Invoke(); break;
			case nameof(onRewardedVideoAdShowFailedEvent): onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError()); break;
		}
	}

	internal static void RaiseAvailability(bool available)
	{
		Console.WriteLine("[IronSource] onRewardedVideoAvailabilityChangedEvent " + available);
		_Availability?.Invoke(available);
	}

	internal static void Clear()
	{
		onBannerAdLoadedEvent = null; onRewardedVideoAdOpenedEvent = null; onRewardedVideoAdRewardedEvent = null;
		onRewardedVideoAdClosedEvent = null; onRewardedVideoAdShowFailedEvent = null; _Availability = null;
	}
}

public class IronSource
{
	public static IronSource Agent { get; } = new IronSource();

	private bool _Announce;

	private static void Print(string line) => Console.WriteLine("[IronSource] " + line);

	public void init(string appKey, params string[] adUnits)
	{
		Print($"init appKey={appKey} units={string.Join(",", adUnits)}");
		IronSourceSwitch.Initialised = true;
		Later(announce: true);
	}

	/// <summary>
	/// Pausing is only printed.
	/// </summary>
	public void onApplicationPause(bool isPaused) => Print("onApplicationPause " + isPaused);

	/// <summary>The banner is shown when loaded unless hidden; its loaded event comes on the next frame.</summary>
	public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
	{
		// No request is made here: the loaded event always follows on the next frame, where the
		// real SDK waits for a network load that may fail.
		Print($"loadBanner {size} {position}");
		IronSourceSwitch.Banner = $"{size} {position}";
		IronSourceSwitch.BannerLoaded = false;
		IronSourceSwitch.BannerShown = true;
		Later(announce: false);
	}

	public void displayBanner() { Print("displayBanner"); IronSourceSwitch.BannerShown = true; }

	public void hideBanner() { Print("hideBanner"); IronSourceSwitch.BannerShown = false; }

	public void destroyBanner()
	{
		Print("destroyBanner");
		IronSourceSwitch.Banner = null;
		IronSourceSwitch.BannerDestroyed = true;
	}

	public bool isRewardedVideoAvailable()
	{
		// Availability here comes only from host switches, not from any loaded ad.
		bool available = IronSourceSwitch.Initialised && IronSourceSwitch.VideoAvailable;
		Print("isRewardedVideoAvailable " + available);
		return available;
	}

	/// <summary>
	/// Unlike the SDK, which plays the video and reports later, this stub raises opened, rewarded
	/// and closed, or show-failed, one after another inside this call.
	/// </summary>
	public void showRewardedVideo()
	{
		Print("showRewardedVideo");
		if (IronSourceSwitch.ShowFails || !IronSourceSwitch.Initialised || !IronSourceSwitch.VideoAvailable) {
			IronSourceEvents.Raise(nameof(IronSourceEvents.onRewardedVideoAdShowFailedEvent));
			return;
		}
		IronSourceEvents.Raise(nameof(IronSourceEvents.onRewardedVideoAdOpenedEvent));
		if (IronSourceSwitch.Reward)
			IronSourceEvents.Raise(nameof(IronSourceEvents.onRewardedVideoAdRewardedEvent));
		IronSourceEvents.Raise(nameof(IronSourceEvents.onRewardedVideoAdClosedEvent));
	}

	internal void Later(bool announce)
	{
		_Announce |= announce;
		EngineLoop.BeforeUpdate -= OnFrame;
		EngineLoop.BeforeUpdate += OnFrame;
	}

	private void OnFrame()
	{
		EngineLoop.BeforeUpdate -= OnFrame;
		if (IronSourceSwitch.Banner != null && !IronSourceSwitch.BannerLoaded) {
			IronSourceSwitch.BannerLoaded = true;
			IronSourceEvents.Raise(nameof(IronSourceEvents.onBannerAdLoadedEvent));
		}
		if (_Announce) {
			_Announce = false;
			IronSourceEvents.RaiseAvailability(IronSourceSwitch.VideoAvailable);
		}
	}

	internal void Clear() { _Announce = false; EngineLoop.BeforeUpdate -= OnFrame; }
}

namespace UnityHost
{
	/// <summary>Host-side switches and state of the IronSource stand-in.</summary>
	public static class IronSourceSwitch
	{
		private static bool _VideoAvailable = true;

		/// <summary>Rewarded video availability; a change after init raises the availability event at once.</summary>
		public static bool VideoAvailable
		{
			get => _VideoAvailable;
			set {
				if (_VideoAvailable == value) return;
				_VideoAvailable = value;
				if (Initialised) IronSourceEvents.RaiseAvailability(value);
			}
		}

		/// <summary>showRewardedVideo raises show-failed instead of opened/closed.</summary>
		public static bool ShowFails;

		/// <summary>false: the video closes without the rewarded event.</summary>
		public static bool Reward = true;

		public static bool Initialised { get; internal set; }

		internal static string Banner;
		internal static bool BannerLoaded, BannerShown, BannerDestroyed;

		/// <summary>e.g. "RECTANGLE BOTTOM loaded hidden", "BANNER BOTTOM loading displayed", "destroyed", "none".</summary>
		public static string BannerState => Banner == null ? (BannerDestroyed ? "destroyed" : "none")
			: $"{Banner} {(BannerLoaded ? "loaded" : "loading")} {(BannerShown ? "displayed" : "hidden")}";

		/// <summary>One line for the host's show command.</summary>
		public static string State => $"IronSource {(Initialised ? "initialised" : "not initialised")}, video {(VideoAvailable ? "available" : "not available")}, banner {BannerState}";

		/// <summary>Back to a fresh SDK: state, switches and every event handler cleared.</summary>
		public static void Reset()
		{
			_VideoAvailable = true; ShowFails = false; Reward = true; Initialised = false;
			Banner = null; BannerLoaded = BannerShown = BannerDestroyed = false;
			IronSourceEvents.Clear();
			IronSource.Agent.Clear();
		}
	}
}
