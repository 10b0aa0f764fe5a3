/*
 * Connects IronSource rewarded-video events to the base video ad. Availability feeds the load
 * stream, open and close report the ad's lifecycle, and Complete runs only when a reward event
 * arrived between open and close.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Ad.IS
{
/// <summary>
/// AdMovie for IronSource
/// </summary>
public class AdVideo : UnityGame.Ad.AdVideo
{
	protected override void Start()
	{
		base.Start();
		var isReward = false;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += placement => isReward = true;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += available =>
		{
			_StreamLoad.Value = available;
		};
		IronSourceEvents.onRewardedVideoAdOpenedEvent += () =>
		{
			isReward = false;
			OpenAd();
		};
		IronSourceEvents.onRewardedVideoAdClosedEvent += () =>
		{
			if (isReward)
				Complete();
			CloseAd();
			isReward = false;
		};
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += e =>
		{
			CloseAd();
		};
	}

	/// <summary>
	/// When no video is ready, false is pushed to the showing stream instead.
	/// </summary>
	protected override void ShowAd()
	{
		// リワード広告
		if (IronSource.Agent.isRewardedVideoAvailable())
			IronSource.Agent.showRewardedVideo();
		else 
			_StreamShowing?.OnNext(false);
	}
}
}
