/*
 * Checks the hint flow on stage 2 and the stage 1 tutorial: the hint dialog, the rewarded video
 * that unlocks the hint path, the reset of that path on a clear or on leaving, and the tutorial
 * finger that traces it. Hint path pieces are counted as SpriteRenderers under HintPath, and the
 * finger's position is sampled once a frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Game;
using UnityHost;
using Xunit;
using static UnityGame.Tests.Harness;

namespace UnityGame.Tests
{
	public class HintTests
	{
		// First boot: stage 1 cleared, then on to stage 2 (no tutorial) through the result screen.
		internal static void Stage2()
		{
			Boot();
			// Plays the first stage to its clear, then takes Result/Next.
			Run("frames 60", "drag -1,0 0,-1 1,-1.5", "collide Ball Game/Target", "wait 3", "click Result/Next", "frames 60");
			Assert.Equal(new[] { "Stage2" }, Scenes());
		}

		static int Segments() => Find("HintPath").GetComponentsInChildren<SpriteRenderer>().Length;
		static bool HintOn() => Get<Button>("Hud/Hint").interactable;
		/// <summary>
		/// Split gives one more piece than there are matches: "a,b,a" split on "a" gives 3 pieces,
		/// so 2.
		/// </summary>
		static int Count(string s, string x) => s.Split(x).Length - 1;

		[Fact]
		public void HintDialogPlaysTheVideoAndShowsThePath()
		{
			Stage2();
			Run("click Hud/Hint", "frames 10");
			Assert.NotNull(Find("Hint/Yes"));
			Run("click Hint/No", "frames 30");
			Assert.Null(Find("Hint/Yes"));
			Assert.Equal(0, Segments());
			Run("click Hud/Hint", "frames 10");
			// Reopening must reuse a single dialog instead of stacking a second one.
			Assert.Single(Program.Find("Hint/Yes"));
			var o = Run("click Hint/Yes", "frames 10");
			Assert.Equal(1, Count(o, "showRewardedVideo"));
			// Run's output keeps the "[IronSource] " prefix, and the three events must come in
			// this order.
			Assert.Contains("onRewardedVideoAdOpenedEvent\n[IronSource] onRewardedVideoAdRewardedEvent\n[IronSource] onRewardedVideoAdClosedEvent", o.Replace("\r", ""));
			Assert.Equal(1, Count(o, "firstTimeExperience _hint_2"));
			Assert.Equal(new[] { "Stage2" }, Scenes());
			Assert.Equal(1, Segments());
			// Once used, the hint button stays off for the stage.
			Assert.False(HintOn());
		}

		[Fact]
		public void WithoutVideoOrRewardNothingIsUnlocked()
		{
			Stage2();
			Run("video off", "click Hud/Hint", "frames 10");
			// Yes must be disabled while no video is available.
			Assert.Contains("not interactable", Run("click Hint/Yes"));
			// With Reward off the video closes without its reward, so nothing may unlock.
			IronSourceSwitch.Reward = false;
			var o = Run("video on", "click Hint/Yes", "frames 10");
			Assert.Contains("onRewardedVideoAdClosedEvent", o);
			Assert.DoesNotContain("_hint_", o);
			Assert.False(Config.IsHint);
			Assert.True(HintOn());
			Assert.Equal(0, Segments());
		}

		[Fact]
		public void ClearingOrGoingBackResetsTheHint()
		{
			Stage2();
			Run("click Hud/Hint", "frames 10", "click Hint/Yes", "frames 10", "drag -1,0 0,-1 1,-1.5", "collide Ball Game/Target", "wait 1");
			// Clearing the stage on its own resets IsHint.
			Assert.False(Config.IsHint);
			Run("click Result/Retry", "frames 10");
			Assert.Equal(0, Segments());
			Run("click Hud/Hint", "frames 10", "click Hint/Yes", "frames 10");
			Assert.True(Config.IsHint);
			// Leaving and re-entering the stage brings the button back and clears the path.
			Run("click Hud/Back", "frames 60", "click Thumb(Clone)[2]", "frames 60");
			Assert.True(HintOn());
			Assert.Equal(0, Segments());
		}

		static Vector2 Finger() => Find("Tutorial(Clone)").transform.position;

		[Fact]
		public void TutorialShowsThePathAndAFingerTracingIt()
		{
			Boot(frames: 60);
			Assert.Equal(2, Segments());
			// From the next pass on, a repeated point: a segment of no length, passed at once.
			var path = Stage.Instance.Data.Hints[0].Pos;
			path.Insert(1, path[1]);
			var seen = Enumerable.Range(0, 400).Select(_ => { Run("frames 1"); return Finger(); }).ToList();
			Vector2 start = new Vector2(-2, 0.5f), end = new Vector2(2, 0.5f);
			// i is the first frame at the start, j the next at the end, k the next return to the
			// start.
			int i = seen.FindIndex(x => x == start), j = seen.FindIndex(i, x => x == end), k = seen.FindIndex(j, x => x == start);
			Assert.Contains(seen.GetRange(i, j - i), x => x == new Vector2(0.1f, -1));
			// 0.5 s a unit over the path's 4.97 units.
			Assert.InRange(j - i, 146, 154);
			// About one second passes from reaching the end to showing again at the start.
			Assert.InRange(k - j, 58, 62);
		}

		[Fact]
		public void FingerHidesAndStopsWhenTheFirstLineIsDrawn()
		{
			Boot(frames: 60);
			Run("drag -1,0 0,-1 1,-1.5");
			// The Finger object is gone once a line is drawn, while Tutorial(Clone) stays, frozen
			// where it was.
			Assert.Null(Find("Finger"));
			var at = Finger();
			Assert.All(Enumerable.Range(0, 90), _ => { Run("frames 1"); Assert.Equal(at, Finger()); });
		}
	}
}
