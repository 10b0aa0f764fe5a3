/*
 * Interstitial subclass: the base Start registers the instance, then Load runs; Load and ShowAd
 * are empty.
 */
using UnityEngine;

namespace UnityGame.Ad.Admob
{
	public class AdInterstitial : Ad.AdInterstitial
	{
		protected override void Start()
		{
			base.Start();
			Load();
		}

		private static void Load()
		{
		}

		protected override void ShowAd()
		{
		}
	}
}
