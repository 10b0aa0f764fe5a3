/*
 * Popup rectangle subclass whose LoadAd returns at once for the setup call from Start; show and
 * hide are empty, and PostHideAd repeats HideAd.
 */
using UnityEngine;

namespace UnityGame.Ad.Admob
{
	public class AdRectanglePopup : Ad.AdRectanglePopup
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
