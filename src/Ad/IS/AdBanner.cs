using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Ad.IS
{	/// <summary>
/// AdSpace for IronSource
/// </summary>
public class AdBanner : UnityGame.Ad.AdBanner
{
	private const string AndroidBridge = "com.ironsource.unity.androidbridge.AndroidBridge";

	// The loaded handler of the last load, removed before the next one is added.
	private static Action _OnLoaded;

	protected override void LoadAd(bool isSetup)
	{
		// Only one banner is loaded at a time and it sits at the bottom edge. Layout, sizing and
		// reloading are handled by the IronSource SDK.
		IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
		AndroidJavaObject ins = null;
		using (var c = new AndroidJavaClass(AndroidBridge)) {
			ins = c.CallStatic<AndroidJavaObject>("getInstance", Array.Empty<object>());
		}
		var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 var oCurrentActivity = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
		 // The handler of the previous LoadAd call is removed, so the adjustment runs once per load.
		 IronSourceEvents.onBannerAdLoadedEvent -= _OnLoaded;
		 _OnLoaded = () => oCurrentActivity.Call ("runOnUiThread", new AndroidJavaRunnable (delegate() {
			AndroidJavaObject bannerContainer;
			if (ins == null) {
			} else {
				bannerContainer = ins.Get<AndroidJavaObject> ("mBannerContainer");
				if (bannerContainer == null) {
				} else {
					// The Java view may only be touched on the Android UI thread. A translation of
					// zero keeps the container on its laid-out position.
					bannerContainer.Call ("setTranslationY", new object[] { 0f });
				}
			}
		}));
		 IronSourceEvents.onBannerAdLoadedEvent += _OnLoaded;
	}

	protected override void ShowAd()
	{
		IronSource.Agent.displayBanner();
	}

	protected override void HideAd()
	{
		IronSource.Agent.hideBanner();
	}

	protected override void ChangeInstance()
	{
		IronSource.Agent.destroyBanner();
	}
}
}
