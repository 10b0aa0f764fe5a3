/*
 * Covers the plugin features reached from the boot and the Sample scene: local notifications, text
 * and image sharing, alerts, the screen density and the network time fetch. Plugin calls are
 * checked through the lines they print and through Plugins' pending notification and alert. The
 * network time tests point the game at a local NictServer through the UNITYGAME_HOSTS variable and
 * read the result from GetTimeFromNICT's stream.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Utility;
using UnityHost;
using Xunit;
using static UnityGame.Tests.Harness;
using static UnityGame.Tests.PopupTests;

namespace UnityGame.Tests
{
	public class DeviceTests
	{
		[Fact]
		public void NotificationIsCancelledAtStartSetOnPauseAndCancelledOnResume()
		{
			Boot(null, 0);
			// Expected within the first five frames of a fresh boot.
			Assert.Contains("CancelLocalNotification #1", Run("frames 5"));
			Run("pause");
			var n = Assert.Single(Plugins.PendingNotifications);
			Assert.Equal((1, Application.productName, TextData.Get("LocalNotification")), (n.No, n.Title, n.Message));
			Run("resume");
			Assert.Empty(Plugins.PendingNotifications);
		}

		[Fact]
		public void ShareButtonsShareTheirTextsOncePer100ms()
		{
			Sample();
			// The second Share click comes right after the first and is expected to be dropped, so
			// four clicks share three times.
			var o = Run("click Share", "click Share", "click Share/OnTwitterTextOnly", "click Share/OnShareText");
			var shared = o.Split('\n').Where(l => l.StartsWith("[Plugins] ShareText ")).ToList();
			Assert.Equal(3, shared.Count);
			Assert.Contains(TextData.Get("Share").Split('\n')[0], shared[0]);
			// Both share buttons are expected to send the same text.
			Assert.Equal(shared[1], shared[2]);
		}

		[Fact]
		public void ImagesAreWrittenAsPngsBeforeTheyAreSharedAndTheCaptureIsShown()
		{
			var png = Path.Combine(Sample(), "share.png");
			Written("click Share/OnTwitterTextAndImage", 64, 64);
			Written("click Share/OnTwitterTextAndSS", 1080, 1920);
			Assert.Equal(1080, Get<Image>("ImageSS").sprite.texture.width);
			Assert.Contains("SavePicture", Written("click Share/OnSavePicture", 1080, 1920));

			// The PNG's size; the plugin's note of the file as it was when shared gives its final length.
			string Written(string click, int w, int h)
			{
				var o = Run(click);
				var b = File.ReadAllBytes(png);
				// Checks the file's fixed eight-byte start, then reads width and height as
				// big-endian integers at bytes 16 and 20, where a PNG's header chunk keeps them.
				Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, b.Take(8));
				Assert.Equal((w, h), (BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20))));
				// The printed byte count must equal the length now on disk, so the file was
				// complete when it was shared.
				Assert.Contains($"{png} ({b.Length} bytes)", o);
				return o;
			}
		}

		[Fact]
		public void SampleFill2ShowsTheDensityAndItsAlertsAnswersReachItsCallback()
		{
			Sample();
			Run("click Popup/SampleFill2", "wait 0.5");
			Assert.Equal("dpi:3", Get<Text>("TextDpi").text);
			// Logging is off after the boot, and the alert answers are checked through their log
			// lines.
			Debug.unityLogger.logEnabled = true;
			Run("click ButtonAlert");
			Assert.NotNull(Plugins.PendingAlert);
			// Answer 0 must reach the callback as decide; answer 1 below, as cancel.
			Assert.Contains("CallbackAlert decide", Run("alert 0"));
			Run("wait 0.2", "click ButtonAlert");
			Assert.Contains("CallbackAlert cancel", Run("alert 1"));
			Assert.Null(Plugins.PendingAlert);
			Assert.Contains("ShowReviewPage itms-apps://", Run("click ButtonReview"));
		}

		[Fact]
		public void NetworkTimeIsReadFromTheServerAsUtc()
		{
			Sample();
			Serve();
			// The .25 s fraction must survive as 250 ms in NowDate.
			NictServer.FixedTime = 1700000000.25;
			Run("click GetTimeFromNICT", "frames 2");
			var t = Published();
			Assert.Equal(GetTimeFromNICT.WWWStatus.OK, t.Status);
			Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, 250), t.NowDate);
			Assert.Equal(DateTimeKind.Utc, t.NowDate.Kind);
		}

		[Fact]
		public void NetworkTimeIsAnErrorWithoutInternetOrAnAnswerWithin10s()
		{
			Sample();
			Serve();
			Engine.InternetReachable = false;
			Run("click GetTimeFromNICT");
			// Without internet the error shows at once, with no wait for the timeout.
			Assert.EndsWith("Error", Get<Text>("TextNICT").text);
			Assert.Equal(GetTimeFromNICT.WWWStatus.Error, Published().Status);
			Engine.InternetReachable = true;
			NictServer.Silent = true;
			Run("click GetTimeFromNICT");
			// 590 frames are about 9.8 s and 610 about 10.2 s at 60 frames a second, so the status
			// must turn to Error between them.
			Engine.Step(590);
			Assert.EndsWith("None", Get<Text>("TextNICT").text);
			Engine.Step(20);
			Assert.EndsWith("Error", Get<Text>("TextNICT").text);
			Assert.Equal(GetTimeFromNICT.WWWStatus.Error, Published().Status);
		}

		/// <summary>
		/// Points the server's host name at the local server on whatever port Start returns.
		/// </summary>
		static void Serve() => Environment.SetEnvironmentVariable("UNITYGAME_HOSTS", "ntp-a1.nict.go.jp=127.0.0.1:" + NictServer.Start());

		static GetTimeFromNICT.DateTime Published()
		{
			// Stays null unless the stream delivers a value while Subscribe runs.
			GetTimeFromNICT.DateTime v = null;
			((IObservableEx<GetTimeFromNICT.DateTime>)Get<GetTimeFromNICT>("NICT")).OnStream().Subscribe(x => v = x);
			return v;
		}
	}
}
