/*
 * Unity Ads rewarded video variant that holds the "rewardedVideo" placement id and runs the base
 * Start.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Ad.UnityAds
{
public class AdVideo : UnityGame.Ad.AdVideo
{
	private const string PlacementId = "rewardedVideo";

	protected override void Start()
	{
		base.Start();
	}

	protected override void ShowAd()
	{
	}
}
}
