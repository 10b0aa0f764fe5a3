/*
 * Banner subclass whose load, show and hide steps are empty; PostHideAd calls HideAd once more.
 */
using UnityEngine;

namespace UnityGame.Ad.Admob
{
	public class AdBanner : Ad.AdBanner
	{
		protected override void LoadAd(bool isSetup)
		{
		}

		protected override void ShowAd()
		{
		}

		protected override void HideAd()
		{
		}
		protected override void PostHideAd()
		{
			HideAd();
		}
	}
}
