/*
 * Rectangle ad subclass whose LoadAd returns at once in setup mode; show and hide are empty, and
 * PostHideAd calls HideAd again.
 */
using UnityEngine;

namespace UnityGame.Ad.Admob
{
	public class AdRectangle : Ad.AdBanner
	{
		protected override void LoadAd(bool isSetup)
		{
			if (isSetup)
			{
				return;
			}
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
