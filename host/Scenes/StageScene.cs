// Scenes "Stage{N}": the game, the stage with its gimmicks and frame, the drawer, the HUD, the result
// screen and the hint; and the prefabs they make. World units: the camera shows about ±2.8 × ±5.
using UnityEngine;
using UnityGame.App.Game;
using UnityGame.App.Game.Gimmick;
using UnityGame.App.Game.Presenter;
using UnityGame.App.Presenter;
using UnityGame.Data;
using UnityGame.Touch;
using static UnityHost.Scenes;
using GameScene = UnityGame.App.Scene.Game;
using HintPath = UnityGame.App.Game.Hint;
using HintPopup = UnityGame.App.Game.Presenter.Hint;

namespace UnityHost
{
	/// <summary>
	/// Prefabs fills the static prefab fields that Build hands to the stage's components, so it
	/// must run before the first Build; the same prefab objects are then shared by every stage
	/// built afterwards.
	/// </summary>
	public static class StageScene
	{
		// Where things stand, per stage (stage-local): ball, target, prohibited box (centre, size),
		// and a Bound (position, angle) or none. The hint paths of the stage data cross free space.
		class Layout
		{
			public Vector2 Ball = new Vector2(0, 2.4f), Target = new Vector2(1.6f, -2.6f);
			public Vector2 NoDraw = new Vector2(-1.6f, -2f), NoDrawSize = new Vector2(1, 1);
			public Vector2? Bound;
			public float BoundAngle;
		}

		/// <summary>
		/// Picks a layout by stage number modulo 3: stage 4 gives 1 and the default layout; stage 5
		/// gives 2, which moves the ball left, puts the no-draw box at the bottom centre and adds a
		/// Bound at (-1.5, -3) turned 30 degrees; stage 6 gives 0, which moves the target left and
		/// the no-draw box to the upper right. A negative number leaves a negative remainder and so
		/// gets the default.
		/// </summary>
		static Layout For(int no)
		{
			switch (no % 3)
			{
			case 2: return new Layout { Ball = new Vector2(-1.6f, 2.4f), NoDraw = new Vector2(0, -2.2f), NoDrawSize = new Vector2(1.2f, 0.8f), Bound = new Vector2(-1.5f, -3f), BoundAngle = 30 };
			case 0: return new Layout { Target = new Vector2(-2f, -2.6f), NoDraw = new Vector2(1.5f, 1.8f) };
			default: return new Layout();
			}
		}

		static GameObject _DrawObject, _Line, _HintLine, _Tutorial, _GoalEffect, _StarEffect, _Hud, _Result, _HintDialog;

		internal static void Prefabs()
		{
			_DrawObject = Engine.Prefab("DrawObject");
			_DrawObject.AddComponent<DrawObject>();
			_DrawObject.AddComponent<LineRenderer>();
			Body(_DrawObject, RigidbodyType2D.Dynamic, false);

			_Line = Engine.Prefab("Line");
			_Line.AddComponent<Line>();
			// The line's collider sits on a child on LayerLine, and Show leaves that layer out of
			// its box list.
			Box(Obj("Body", _Line.transform, layer: LayerLine), 1, 1);

			_HintLine = Engine.Prefab("HintLine");
			_HintLine.AddComponent<SpriteRenderer>();

			_Tutorial = Engine.Prefab("Tutorial");
			_Tutorial.AddComponent<Tutorial>();
			Obj("Finger", _Tutorial.transform).AddComponent<SpriteRenderer>();

			_GoalEffect = Engine.Prefab("GoalEffect");
			_GoalEffect.AddComponent<ParticleSystem>();
			_StarEffect = Engine.Prefab("StarEffect");
			_StarEffect.AddComponent<ParticleSystem>();

			// HUD: level, Back / Hint / Reset in the top row (boxes on layer UI), the ink gauge, stars.
			_Hud = Engine.Prefab("HudBar");
			var h = _Hud.transform;
			Label("Level", h, "", tag: "Hud/Level");
			Btn("Back", h, tag: "Hud/Back", x: -2.2f, y: 3.3f, hit: true);
			Btn("Hint", h, tag: "Hud/Hint", x: 1.3f, y: 3.3f, hit: true);
			Btn("Reset", h, tag: "Hud/Reset", x: 2.2f, y: 3.3f, hit: true);
			Obj("Gauge", h, tag: "Hud/Gauge").AddComponent<UnityEngine.UI.Slider>().value = 1;
			Stars(h, "Hud/Star");
			_Hud.AddComponent<Star>();

			_Result = Engine.Prefab("ResultPanel");
			var r = _Result.transform;
			Label("Title", r, "", "Result_Clear");
			Label("Level", r, "", tag: "Result/Level");
			Stars(r, "Result/Star");
			Btn("Next", r, "Result_Next", "Result/Next");
			Btn("Retry", r, "Result_Retry", "Result/Retry");
			Btn("Back", r, "Result_Back", "Result/Back");

			_HintDialog = Engine.Prefab("HintDialog");
			var d = _HintDialog.transform;
			Label("Message", d, "", "Hint1");
			Btn("Yes", d, "Hint_Yes", "Hint/Yes");
			Btn("No", d, "Hint_No", "Hint/No");
		}

		public static void Build(int no)
		{
			var data = Resources.Load<DataStage>("DataStage");
			var at = For(no);
			var game = Obj("Game");
			Add<GameScene>(game, "_DataStage", data);
			var g = game.transform;

			var stage = Obj("Stage", g, tag: "Stage");
			Add<UnityGame.App.Game.Stage>(stage, "_PrefabTutorial", _Tutorial);
			var s = stage.transform;

			// The ball is Kinematic, so gravity leaves it where the layout puts it, while the
			// Dynamic target below falls under gravity.
			var ball = Obj("Ball", s, at.Ball.x, at.Ball.y, "Ball", LayerBall);
			Body(ball, RigidbodyType2D.Kinematic);
			Box(ball, 0.5f, 0.5f);
			ball.AddComponent<SpriteRenderer>();
			Add<Ball>(ball, "_PrefabEffect", _GoalEffect);

			var target = Obj("Target", s, at.Target.x, at.Target.y, "Game/Target");
			Body(target, RigidbodyType2D.Dynamic);
			Box(target, 0.6f, 0.6f);
			target.AddComponent<SpriteRenderer>();
			target.AddComponent<TargetObject>();

			// The dead zone spans x ±2.6 and y -4.2 to -3.8, so it lies along the bottom of the
			// play area, right on top of the bottom frame box.
			Box(Obj("Dead", s, 0, -4, "Game/Dead"), 5.2f, 0.4f);
			var noDraw = Obj("Prohibition", s, at.NoDraw.x, at.NoDraw.y, layer: LayerProhibition);
			Box(noDraw, at.NoDrawSize.x, at.NoDrawSize.y);
			noDraw.AddComponent<SpriteRenderer>();

			// Outside the play area (x ±2.6, y -4.2 .. 3.8): boxes on layer Default.
			var frame = Obj("Frame", s).transform;
			// Each box's inner edge forms the play area's border: left -3.6 + 1 = -2.6, top 5 -
			// 1.2 = 3.8, bottom -5.2 + 1 = -4.2; the 9.2 width of the top and bottom boxes reaches
			// across both side boxes to ±4.6.
			Box(Obj("Left", frame, -3.6f, 0), 2, 12);
			Box(Obj("Right", frame, 3.6f, 0), 2, 12);
			Box(Obj("Top", frame, 0, 5), 9.2f, 2.4f);
			Box(Obj("Bottom", frame, 0, -5.2f), 9.2f, 2);

			if (at.Bound.HasValue)
			{
				var bound = Obj("Bound", s, at.Bound.Value.x, at.Bound.Value.y);
				// The angle is in degrees about the z axis, so it tilts the 1 × 0.2 box within the
				// 2D plane.
				bound.transform.localEulerAngles = new Vector3(0, 0, at.BoundAngle);
				Body(bound, RigidbodyType2D.Static);
				Box(bound, 1, 0.2f);
				bound.AddComponent<SpriteRenderer>();
				Add<Bound>(bound, "_Power", 6f);
			}

			var drawer = Obj("Drawer", g, tag: "Game/Drawer");
			drawer.AddComponent<Drag2DNoCollider>();
			Add<Drawer>(drawer, "_PrefabObject", _DrawObject, "_PrefabLine", _Line);

			Add<HintPath>(Obj("HintPath", g, tag: "Game/Hint"), "_PrefabLine", _HintLine);
			Add<Hud>(Obj("Hud", g), "_Prefab", _Hud);
			var result = Popup("Result", g);
			// Find("Mask") depends on Popup having named that child Mask; if the child is renamed,
			// Find returns null and the .gameObject call throws.
			Add<Clear>(result, "_Prefab", _Result, "_DataStage", data, "_PrefabStar", _StarEffect, "_BgMask", result.transform.Find("Mask").gameObject);
			var hint = Popup("HintPopup", g);
			Add<HintPopup>(hint, "_Prefab", _HintDialog, "_BgMask", hint.transform.Find("Mask").gameObject);
		}

		// A UIBase's object: its panel (child 0) and a tap mask over the screen, on layer UI.
		static GameObject Popup(string name, Transform parent)
		{
			// Panel is created before Mask, so it becomes child 0 of the popup.
			var p = Obj(name, parent);
			Obj("Panel", p.transform);
			var mask = Obj("Mask", p.transform, layer: LayerUI);
			// The 6 × 10 mask is a little wider than the camera's ±2.8 and as tall as its ±5, so a
			// tap anywhere on screen hits it.
			Box(mask, 6, 10);
			return p;
		}
	}
}
