/*
 * Drives an IronSource rectangle banner placed at the bottom of the screen, and registers itself
 * as the current ad instance on Start. Each load requests the banner, hides it at once, and hooks
 * a loaded handler that shifts the SDK's banner container on the Android UI thread by an offset
 * scaled to screen density. Hiding destroys the banner and reloads it one frame later.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.Ad.IS
{	/// <summary>
/// AdSpace for IronSource
/// </summary>
public class AdRectangle : UnityGame.Ad.AdRectangle
{
	private const string AndroidBridge = "com.ironsource.unity.androidbridge.AndroidBridge";

	/// <summary>
	/// Vertical shift before density scaling; with a density of 3 the container is translated by
	/// -30 pixels.
	/// </summary>
	private const float Offset = -10f;

	// The loaded handler of the last load, removed before the next one is added.
	private static Action _OnLoaded;
	
	protected override void Start()
	{
		AdBase._CurrentInstance = this;
		base.Start();
	}

	protected override void LoadAd(bool isSetup)
	{
		IronSource.Agent.loadBanner(IronSourceBannerSize.RECTANGLE, IronSourceBannerPosition.BOTTOM);
		// Hidden right after the request, so the rectangle stays off screen until ShowAd displays
		// it.
		IronSource.Agent.hideBanner();
		var density = ScreenUtility.GetDensity();
		AndroidJavaObject ins = null;
		using (var c = new AndroidJavaClass(AndroidBridge)) {
			ins = c.CallStatic<AndroidJavaObject>("getInstance", Array.Empty<object>());
		}
		var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 var oCurrentActivity = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
		 // The previous load's handler is dropped first, so each loaded event moves the container
		 // once, even though HideAd reloads repeatedly.
		 IronSourceEvents.onBannerAdLoadedEvent -= _OnLoaded;
		 _OnLoaded = () => oCurrentActivity.Call ("runOnUiThread", new AndroidJavaRunnable (delegate() {
			AndroidJavaObject bannerContainer;
			if (ins == null) {
			} else {
				bannerContainer = ins.Get<AndroidJavaObject> ("mBannerContainer");
				if (bannerContainer == null) {
				} else {
					bannerContainer.Call ("setTranslationY", new object[] { Offset * density });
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
		IronSource.Agent.destroyBanner();
		// The reload waits one frame after the destroy, and AddTo ends the subscription if this
		// component is destroyed first.
		Observable.ReturnUnit().DelayFrame(1).Take(1).Subscribe(_ =>
		{
			// 広告を再読込
			LoadAd(false);
		}).AddTo(this);
	}

	protected override void ChangeInstance()
	{
		IronSource.Agent.destroyBanner();
	}
}
}
