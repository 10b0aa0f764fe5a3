/*
 * Unity Ads interstitial variant that holds the "video" placement id and runs the base Start.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Ad.UnityAds
{
public class AdInterstitial : UnityGame.Ad.AdInterstitial
{
	private const string PlacementId = "video";
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void ShowAd()
	{
	}
}
}
