/*
 * Exercises stage play in Stage1 to Stage3: strokes that spend ink, the gauge and stars, the
 * target and dead zones, the HUD and result screens, and what each clear writes to the save.
 * Strokes come either from the harness's drag command or from Hold, which keeps the pointer down
 * so the in-progress state can be checked. With 12 units of ink, a stroke of length L leaves a
 * gauge of 1 - L/12, and a cleared stage saves that value as its score.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Manager;
using UnityGame.Utility;
using UnityHost;
using Xunit;
using static UnityGame.Tests.Harness;

namespace UnityGame.Tests
{
	// Stage1 (ink 3 × 4): ball (0,2.4), prohibited box (-1.6,-2) 1x1, frame past x ±2.6; Stage2 has a Bound.
	public class StageTests
	{
		static void Stage(int no)
		{
			// A fresh boot lands in Stage1; other stages are loaded after it settles.
			Boot();
			Run("wait 1");
			if (no > 1) Run($"load Stage{no}", "wait 1");
		}

		static int Drawn() => Program.Find("DrawObject(Clone)").Count;
		static int Points() => Get<LineRenderer>("DrawObject(Clone)").positionCount;
		static float Gauge() => Get<Slider>("Hud/Gauge").value;
		/// <summary>
		/// A star counts as lit only if its On image exists and is enabled.
		/// </summary>
		static bool[] Stars(string panel) => Enumerable.Range(1, 3).Select(i => Get<Image>($"{panel}/Stars/Star{i}/On")?.enabled == true).ToArray();
		static RigidbodyType2D Ball() => Get<Rigidbody2D>("Ball").bodyType;
		static SaveManager.StageData Saved(int no) => SaveManager.Instance.GetStageData(no);
		/// <summary>
		/// Sources without a clip are skipped instead of failing.
		/// </summary>
		static bool Playing(string clip) => SoundManager.Instance.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip?.name == clip);

		// A stroke held down: press at the first point, one frame a move; no release.
		static void Hold(params float[] xy)
		{
			for (int i = 0; i < xy.Length; i += 2)
			{
				var p = Camera.main.WorldToScreenPoint(new Vector3(xy[i], xy[i + 1]));
				// The first pair presses and the rest move, each pair in its own frame.
				if (i == 0) Engine.PointerDown(p); else Engine.PointerMove(p);
				Engine.Step();
			}
		}

		[Fact]
		public void DrawingMakesABodyFromTheSegments()
		{
			Stage(1);
			Hold(-1, 0, -0.8f, 0);
			Assert.True(Playing("Draw"));
			// The body stays out of physics while the stroke is still held.
			Assert.False(Get<Rigidbody2D>("DrawObject(Clone)").simulated);
			Hold(-0.6f, 0, -0.55f, 0, -0.4f, 0);
			Engine.PointerUp();
			Engine.Step();
			// Five points were given across the two holds, but four are expected, so one of them
			// must not be kept.
			Assert.Equal(4, Points());
			Assert.True(Get<Rigidbody2D>("DrawObject(Clone)").simulated);
			// The stroke runs from -1 to -0.4, 0.6 units of the 12.
			Assert.Equal(1 - 0.6f / 12, Gauge(), 3);
			// Releasing the stroke starts the ball falling.
			Assert.Equal(RigidbodyType2D.Dynamic, Ball());
		}

		[Fact]
		public void BallAtTargetClearsOnceAndBoundKicksTheTarget()
		{
			Stage(2);
			Run("collide Bound Target");
			var v = Get<Rigidbody2D>("Target").velocity;
			// (-3, 5.196) is a speed of 6 at 120 degrees: 6 × cos 120° = -3 and 6 × sin 120° ≈
			// 5.196.
			Assert.Equal(-3f, v.x, 3);
			Assert.Equal(5.196f, v.y, 3);
			Hold(1, 1, 1.5f, 1);
			Run("collide Ball Target");
			// A clear removes drawn objects, even the stroke still held.
			Assert.Equal(0, Drawn());
			Assert.True(Playing("Goal"));
			Run("collide Ball Target");
			// A second hit must not clear again, so there is one GoalEffect.
			Assert.Single(Program.Find("GoalEffect(Clone)"));
		}

		[Fact]
		public void HudShowsTheLevelAndResetsOrGoesBack()
		{
			Stage(1);
			Assert.Equal(TextData.Get("Hud1").Replace("{x}", "1"), Get<Text>("Hud/Level").text);
			var o = Run("click Hud/Reset");
			// Reset logs a retry, not a new play, and reloads the same stage.
			Assert.Contains("_retry_1", o);
			Assert.DoesNotContain("_play_1", o);
			Assert.Equal(new[] { "Stage1" }, Scenes());
			Run("wait 1", "click Hud/Back");
			Assert.Equal(new[] { "Select" }, Scenes());
			Assert.Contains("_play_1", Run("wait 1", "click Thumb(Clone)[1]/Unlock"));
		}

		[Fact]
		public void ClearSavesReleasesTheNextAndShowsTheResult()
		{
			Stage(1);
			Run("drag -1,0 0,0");
			// At 0.4 s after the hit nothing is saved yet; by 1 s the clear is.
			var o = Run("collide Ball Target", "wait 0.4");
			Assert.False(Saved(1).IsClear);
			o += Run("wait 0.6");
			Assert.Contains("_clear_1", o);
			Assert.Contains("displayBanner", o);
			Assert.True(Saved(1).IsClear);
			// A one-unit stroke gives 1 - 1/12 ≈ 0.917.
			Assert.Equal(1 - 1f / 12, Saved(1).Score, 3);
			Assert.True(Saved(2).IsRelease);
			Assert.Equal(TextData.Get("Hud1").Replace("{x}", "1"), Get<Text>("Result/Level").text);
			Assert.Contains("destroyBanner", Run("click Result/Next"));
			Assert.Equal(new[] { "Stage2" }, Scenes());
		}

		[Fact]
		public void GaugeAndStarsFollowTheInkLeft()
		{
			Stage(1);
			// 4.2 units used gives a gauge of 1 - 4.2/12 = 0.65 and two stars.
			Run("drag -2.4,1 -0.4,1 1.8,1");
			Assert.Equal(1 - 4.2f / 12, Gauge(), 3);
			Assert.Equal(new[] { true, true, false }, Stars("HudBar(Clone)"));
			// Four more units make 8.2 used, a gauge of about 0.32 and one star, which the result
			// panel keeps.
			Run("drag -2.4,0 -0.4,0 1.6,0");
			Assert.Equal(new[] { true, false, false }, Stars("HudBar(Clone)"));
			Run("collide Ball Target", "wait 3");
			Assert.Equal(new[] { true, false, false }, Stars("ResultPanel(Clone)"));
		}

		[Fact]
		public void RefusedStartsAndMovesDrawNothing()
		{
			Stage(1);
			Run("drag -1,0 0,0",
				"drag 2.2,3.3 2.3,3.4",          // UI (Hud/Reset)
				"drag -1.6,-2 -1.4,-1.8",        // prohibited
				"drag 0,2.4 0.15,2.5",           // ball
				"drag -0.5,0 -0.2,0",            // drawn line
				"drag -2.8,0 -2.9,1");           // outside the frame
			// Each refused start draws nothing, so only the first stroke exists.
			Assert.Equal(1, Drawn());
			// From (0.5,-0.5): across the line, into the prohibited box, out of the frame, across the ball; then free.
			Run("drag 0.5,-0.5 -1,0.5 -1.6,-2 -3,-0.5 -0.3,3.2 1,-0.5");
			// Of the six points given, only two positions are expected on the second object.
			Assert.Equal(2, Get<LineRenderer>("DrawObject(Clone)[2]").positionCount);
		}

		[Fact]
		public void ShortPressLeavesNothingAndEmptyInkEndsTheStroke()
		{
			Stage(1);
			// A stroke of 0.08 units leaves no object, and the ball stays kinematic.
			Run("drag 1,1 1.05,1 1.08,1");
			Assert.Equal(0, Drawn());
			Assert.Equal(RigidbodyType2D.Kinematic, Ball());
			// 4.8 + 1 + 4.8 + 1 + 4.8 passes the 12 of ink on the fifth segment.
			Run("drag -2.4,1 2.4,1 2.4,0 -2.4,0 -2.4,-1 2.4,-1 2.4,-1.4");
			// After 11.6 units the fifth segment has 0.4 left, so the stroke ends 0.4 into it:
			// five vertices plus that cut point make 6, and the last move is ignored.
			Assert.Equal(6, Points());
			Assert.Equal(0, Gauge());
			Assert.Equal(new[] { true, false, false }, Stars("HudBar(Clone)"));
			Assert.Equal(RigidbodyType2D.Dynamic, Ball());
			// With no ink left, a new stroke draws nothing.
			Run("drag 0,-3 1,-3");
			Assert.Equal(1, Drawn());
		}

		[Fact]
		public void ScoreKeepsItsBest()
		{
			Stage(1);
			Run("drag -1,0 0,0", "collide Ball Target", "wait 1");
			Assert.Contains("_retry_1", Run("click Result/Retry"));
			// The retry's 4-unit stroke would score 1 - 4/12, which is lower, so the saved 1 -
			// 1/12 stays.
			Run("wait 1", "drag -2.4,1 1.6,1", "collide Ball Target", "wait 1");
			Assert.Equal(1 - 1f / 12, Saved(1).Score, 3);
		}

		[Fact]
		public void LastStageReleasesOnePastTheHighestAndHasNoNext()
		{
			Stage(3);
			Run("collide Ball Target", "wait 1");
			// Clearing stage 3 releases stage 4, one past the highest stage, while Next stays
			// disabled.
			Assert.True(Saved(4).IsRelease);
			Assert.Contains("not interactable", Run("click Result/Next"));
			Run("click Result/Back");
			Assert.Equal(new[] { "Select" }, Scenes());
		}

		[Fact]
		public void DeadZoneReloadsUntilTheClear()
		{
			Stage(1);
			Run("drag -1,0 0,0");
			// A drawn object falling into the dead zone is only removed; the stage does not
			// reload.
			Assert.DoesNotContain("_hint_1", Run("collide DrawObject(Clone) Dead"));
			Assert.Equal(0, Drawn());
			// The target or the ball falling in reloads the stage and logs the hint event.
			Assert.Contains("_hint_1", Run("collide Target Dead"));
			Assert.Contains("_hint_1", Run("wait 1", "collide Ball Dead"));
			Run("wait 1", "collide Ball Target", "wait 1");
			// After the clear, falls no longer reload the stage, and the result screen stays.
			var o = Run("collide Target Dead", "collide Ball Dead");
			Assert.DoesNotContain("_hint_1", o);
			Assert.NotNull(Find("Result/Next"));
		}
	}
}
