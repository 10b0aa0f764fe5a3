// The build's scene list, layers and prefabs, which Unity would load from the project's assets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.App.Presenter;
using UnityGame.Data;

namespace UnityHost
{
	public static class Scenes
	{
		public const int LayerUI = 5, LayerProhibition = 8, LayerBall = 9, LayerLine = 10;

		/// <summary>The stage numbers of the stage order; Stage{N} has build index 3 + its position.</summary>
		public static List<int> StageNos { get; private set; } = new List<int>();

		/// <summary>Layers, prefabs and the scene list: 0 Init, 1 Top, 2 Select, Stage{N} per stage in order, then Sample.</summary>
		public static void Register()
		{
			Engine.SetLayer(LayerProhibition, "Prohibition");
			Engine.SetLayer(LayerBall, "Ball");
			Engine.SetLayer(LayerLine, "Line");
			InitScene.Prefabs();
			MenuScenes.Prefabs();
			StageScene.Prefabs();
			Engine.RegisterScene(0, "Init", InitScene.Build);
			Engine.RegisterScene(1, "Top", MenuScenes.BuildTop);
			Engine.RegisterScene(2, "Select", MenuScenes.BuildSelect);
			StageNos = Resources.Load<DataStage>("DataStage").Order.Select(x => x.StageNo).ToList();
			int index = 3;
			foreach (var no in StageNos)
			{
				int n = no;
				Engine.RegisterScene(index++, "Stage" + n, () => StageScene.Build(n));
			}
			Engine.RegisterScene(index, "Sample", SampleScene.Build);
		}

		// A new object under parent at local (x, y); parented before any component is added, so a
		// prefab's parts are never woken.
		internal static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = new Vector3(x, y, 0);
			if (tag != null) g.tag = tag;
			g.layer = layer;
			return g;
		}

		// A component with its serialized fields: name, value, name, value...
		internal static T Add<T>(GameObject g, params object[] fields) where T : Component
		{
			var c = g.AddComponent<T>();
			for (int i = 0; i + 1 < fields.Length; i += 2) Engine.SetField(c, (string)fields[i], fields[i + 1]);
			return c;
		}

		internal static BoxCollider2D Box(GameObject g, float w, float h)
		{
			var b = g.AddComponent<BoxCollider2D>();
			b.size = new Vector2(w, h);
			return b;
		}

		internal static Rigidbody2D Body(GameObject g, RigidbodyType2D type, bool simulated = true)
		{
			var rb = g.AddComponent<Rigidbody2D>();
			rb.bodyType = type;
			rb.simulated = simulated;
			return rb;
		}

		// A Text, with its TextData key (set by the game's TextSetter) when given.
		internal static Text Label(string name, Transform parent, string text, string key = null, string tag = null)
		{
			var t = Obj(name, parent, tag: tag).AddComponent<Text>();
			t.text = text;
			if (key != null) Add<TextSetter>(t.gameObject, "_VariableName", key);
			return t;
		}

		// A button with an image; hit gives it a box on layer UI at (x, y), which the drawer treats as UI.
		internal static Button Btn(string name, Transform parent, string key = null, string tag = null, float x = 0, float y = 0, bool hit = false)
		{
			var g = Obj(name, parent, x, y, tag, hit ? LayerUI : 0);
			g.AddComponent<Image>();
			var b = g.AddComponent<Button>();
			if (hit) Box(g, 0.7f, 0.7f);
			if (key != null) Label("Label", g.transform, "", key);
			return b;
		}

		// Three slots (their order is the stars' order), each with an Image "On"; returns the images.
		internal static List<Image> Stars(Transform parent, string tag = null)
		{
			var stars = Obj("Stars", parent).transform;
			return Enumerable.Range(1, 3).Select(i => Obj("On", Obj("Star" + i, stars).transform, tag: tag).AddComponent<Image>()).ToList();
		}

		internal static Transform Canvas(Transform parent = null)
		{
			var g = Obj("Canvas", parent);
			g.AddComponent<Canvas>();
			g.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
			return g.transform;
		}
	}
}
