/*
 * Video ad subclass that only registers itself through the base Start; its ShowAd and Load are
 * empty.
 */
using UniRx;
using UnityEngine;

namespace UnityGame.Ad.Adstir
{
	public class AdVideo : Ad.AdVideo
	{
		/// <summary>通常広告</summary>
		private const int Spot = 1;
		/// <summary>メディアID</summary>
		private const string MediaUserId = "";

		/// <summary>
		/// Not read or written.
		/// </summary>
		private bool _IsCompleted;

		protected override void Start()
		{
			// Needed so the static AdVideo.Show can find this instance.
			base.Start();
		}

		protected override void ShowAd()
		{
		}

		private void Load()
		{
		}
	}
}
