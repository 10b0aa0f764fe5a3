/*
 * Drives the ad wrappers (AdRectangle, AdVideo, AdInterstitial, AdBanner and AdIronSource) and
 * checks them by the SDK calls printed to the console and by IronSourceSwitch's banner state and
 * failure switches. Out captures one action plus one engine frame. Run's output comes straight
 * from the harness, so only Out's text has the "[IronSource] " prefix removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityGame.Ad;
using UnityHost;
using Xunit;
using static UnityGame.Tests.Harness;

namespace UnityGame.Tests
{
	public class AdTests
	{
		// What the SDK stand-in prints while code runs (and one frame after).
		static string Out(Action a)
		{
			// Console.Out is restored in finally, so an assertion failing inside the action still
			// leaves later output on the real console; the trailing Engine.Step lets work queued
			// for the next frame print inside the capture.
			var old = Console.Out;
			var w = new StringWriter();
			Console.SetOut(w);
			try { a(); Engine.Step(); } finally { Console.SetOut(old); }
			return w.ToString().Replace("\r", "").Replace("[IronSource] ", "");
		}

		static string Banner => IronSourceSwitch.BannerState;

		[Fact]
		public void IronSourceStartsOnceAndTheRectangleFollowsTheResultScreen()
		{
			var o = Out(() => Boot(frames: 60));
			// Split yields one more piece than there are matches, so 2 pieces mean the init line
			// was printed exactly once over the 60 booted frames.
			Assert.Equal(2, o.Split("init appKey=YOUR_IRONSOURCE_APP_KEY units=rewardedvideo,interstitial,banner").Length);
			Assert.Contains("setTranslationY(-30)", o);
			Assert.Equal("RECTANGLE BOTTOM loaded hidden", Banner);
			var second = new GameObject("Ad2");
			// A second AdIronSource on a fresh object must not start the SDK again; the next check
			// expects that object destroyed, which Unity's overloaded == reports as equal to null.
			Assert.DoesNotContain("init", Out(() => second.AddComponent<UnityGame.Ad.IS.AdIronSource>()));
			Assert.True(second == null);
			Run("drag -1,0 0,-1 1,-1.5", "collide Ball Game/Target", "wait 3");
			Assert.Equal("RECTANGLE BOTTOM loaded displayed", Banner);
			// Run's text keeps the "[IronSource] " prefix, hence the prefixes inside the expected
			// sequence: leaving the result screen destroys the banner, loads a new rectangle and
			// hides it.
			Assert.Contains("destroyBanner\n[IronSource] loadBanner RECTANGLE BOTTOM\n[IronSource] hideBanner", Run("click Result/Back").Replace("\r", ""));
			Assert.Equal("RECTANGLE BOTTOM loaded hidden", Banner);
			o = Run("pause", "resume");
			Assert.Contains("onApplicationPause True", o);
			Assert.Contains("onApplicationPause False", o);
		}

		[Fact]
		public void RectangleShowsOnceAndHidesOnlyWhenShown()
		{
			Boot(frames: 60);
			// The rectangle was never shown in the stage, so leaving it must not destroy any
			// banner.
			Assert.DoesNotContain("destroyBanner", Run("click Hud/Back", "frames 30"));
			Assert.Equal("displayBanner\n", Out(() => { AdRectangle.Show(); AdRectangle.Show(); }));
			// Two pieces mean one destroyBanner: the second Hide finds nothing shown.
			Assert.Equal(2, Out(() => { AdRectangle.Hide(); AdRectangle.Hide(); }).Split("destroyBanner").Length);
			Run("frames 2");
			Assert.Equal("RECTANGLE BOTTOM loaded hidden", Banner);
		}

		[Fact]
		public void ShowingOrLoadingAnotherAdSwitchesTheInstance()
		{
			Boot(frames: 60);
			var banner = new GameObject("Banner").AddComponent<UnityGame.Ad.IS.AdBanner>();
			// The empty action only steps one frame, so the load is expected in the first frame
			// after AddComponent rather than inside it.
			Assert.StartsWith("loadBanner BANNER BOTTOM", Out(() => { }));
			Assert.StartsWith("destroyBanner\nloadBanner BANNER BOTTOM", Out(banner.ShowBase));
			Assert.Equal("BANNER BOTTOM loaded displayed", Banner);
			// Switching back loads the rectangle hidden before displaying it.
			Assert.StartsWith("destroyBanner\nloadBanner RECTANGLE BOTTOM\nhideBanner", Out(AdRectangle.Show));
			Assert.Equal("RECTANGLE BOTTOM loaded displayed", Banner);
			// LoadBase alone switches the instance back to the banner, hidden; the ShowBase after
			// it then only displays, with no reload.
			Out(banner.LoadBase);
			Assert.Equal("BANNER BOTTOM loaded hidden", Banner);
			Assert.Equal("displayBanner\n", Out(banner.ShowBase));
		}

		[Fact]
		public void VideoRewardsOnceAndOnlyWhenRewarded()
		{
			Boot(frames: 60);
			var bgm = Find("SoundManager").GetComponents<AudioSource>().First(x => x.isPlaying);
			var showing = new List<bool>();
			AdVideo.OnStreamShowing().Subscribe(showing.Add);
			bool paused = false;
			// Records, at the moment the video opens, whether the music has already been paused.
			IronSourceEvents.onRewardedVideoAdOpenedEvent += () => paused = !bgm.isPlaying;
			int n = 0;
			Out(() => AdVideo.Show(() => n++));
			Assert.Equal((1, true, true), (n, paused, bgm.isPlaying));
			IronSourceSwitch.Reward = false;
			Out(() => AdVideo.Show(() => n++));
			IronSourceSwitch.Reward = true;
			IronSourceSwitch.ShowFails = true;
			Assert.Contains("ShowFailed", Out(() => AdVideo.Show(() => n++)));
			IronSourceSwitch.ShowFails = false;
			IronSourceSwitch.VideoAvailable = false;
			Assert.DoesNotContain("showRewardedVideo", Out(() => AdVideo.Show(() => n++)));
			Assert.Equal(1, n);
			Assert.True(bgm.isPlaying);
			// Four Show calls, each a true then a false on the stream, even the failed one and the
			// one with no video available.
			Assert.Equal(new[] { true, false, true, false, true, false, true, false }, showing);
		}

		[Fact]
		public void InterstitialTellsItIsShowing()
		{
			Boot(frames: 60);
			new GameObject("Interstitial").AddComponent<UnityGame.Ad.UnityAds.AdInterstitial>();
			Run("frames 1");
			var showing = new List<bool>();
			AdInterstitial.OnStreamShowing().Subscribe(showing.Add);
			// No frame is stepped after Show, so the true must arrive synchronously.
			AdInterstitial.Show();
			Assert.Equal(new[] { true }, showing);
		}
	}
}
