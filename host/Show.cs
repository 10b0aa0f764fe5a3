// The `show` command: the screen in words, one line per active object that shows something.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGame.Utility;

namespace UnityHost
{
	public static class Show
	{
		/// <summary>The loaded scenes and the kept objects, each with its active objects' texts, buttons,
		/// images, sliders, lines, sprites and boxes, bodies, particles and playing sounds; then ads and notifications.</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			var active = SceneManager.GetActiveScene();
			var all = Engine.AllObjects();
			var scenes = Engine.LoadedScenes().ToList();
			// The kept scene is found through any object that lives in it; if there is none,
			// FirstOrDefault yields a default Scene, which is not valid and so is not listed.
			var kept = all.Select(x => x.scene).FirstOrDefault(x => x.name == "DontDestroyOnLoad");
			if (kept.IsValid()) scenes.Add(kept);
			foreach (var scene in scenes)
			{
				sb.AppendLine($"[{scene.name}]{(scene == active ? " active" : "")}");
				foreach (var root in scene.GetRootGameObjects()) Walk(root, sb);
			}
			sb.AppendLine("ads: " + IronSourceSwitch.State);
			var n = Plugins.PendingNotifications;
			sb.AppendLine("notifications: " + (n.Count == 0 ? "none" : string.Join("; ", n)));
			if (Plugins.PendingAlert != null) sb.AppendLine("alert: " + Plugins.PendingAlert);
			// TrimEnd drops the last line break, so the result ends on the last line.
			return sb.ToString().TrimEnd();
		}

		static void Walk(GameObject g, StringBuilder sb)
		{
			// An inactive object hides its whole subtree, while an active object with nothing to
			// describe still has its children walked.
			if (!g.activeInHierarchy) return;
			var what = Describe(g);
			if (what.Count > 0) sb.AppendLine("  " + Path(g) + "  " + string.Join(", ", what));
			foreach (Transform c in g.transform) Walk(c.gameObject, sb);
		}

		static List<string> Describe(GameObject g)
		{
			var w = new List<string>();
			var text = g.GetComponent<Text>();
			// Line breaks in a text become the two characters \n, so each object keeps to one
			// line.
			if (text != null && text.enabled) w.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
			var button = g.GetComponent<Button>();
			if (button != null) w.Add(button.enabled && button.interactable ? "button" : "button (not interactable)");
			var image = g.GetComponent<Image>();
			if (image != null) w.Add(image.enabled ? "image on" : "image off");
			var slider = g.GetComponent<Slider>();
			if (slider != null) w.Add("slider " + F(slider.value));
			var line = g.GetComponent<LineRenderer>();
			if (line != null) w.Add($"line {line.positionCount} points");
			var box = g.GetComponent<BoxCollider2D>();
			// Boxes on the UI and Line layers are left out; a shown box gives its world position
			// and a size scaled by lossyScale, so a 1 × 1 box on an object scaled (2, 0.5) reads
			// 2x0.5.
			bool showBox = box != null && box.enabled && g.layer != Scenes.LayerUI && g.layer != Scenes.LayerLine;
			if (showBox)
			{
				var s = Vector3.Scale(box.size, g.transform.lossyScale);
				w.Add($"box {P(g.transform.position)} {F(s.x)}x{F(s.y)}" + (g.layer != 0 ? " layer " + LayerMask.LayerToName(g.layer) : "") + (g.tag != "Untagged" ? " tag " + g.tag : ""));
			}
			var sprite = g.GetComponent<SpriteRenderer>();
			// A sprite on an object whose box is shown is not listed, since the box already gives
			// the position.
			if (sprite != null && !showBox) w.Add(sprite.enabled ? "sprite " + P(g.transform.position) : "sprite off");
			var body = g.GetComponent<Rigidbody2D>();
			if (body != null)
				w.Add($"body {body.bodyType}{(body.simulated ? "" : " not simulated")}{(body.velocity != Vector2.zero ? " velocity " + P(body.velocity) : "")}");
			var particles = g.GetComponent<ParticleSystem>();
			if (particles != null && particles.isPlaying) w.Add("particles playing");
			// Only sources that are playing and have a clip are counted, each listed as its clip
			// name and volume.
			var sounds = g.GetComponents<AudioSource>().Where(x => x.isPlaying && x.clip != null).Select(x => $"{x.clip.name} {F(x.volume)}{(x.mute ? " muted" : "")}");
			if (sounds.Any()) w.Add("playing " + string.Join(", ", sounds));
			// A UI panel's slide and scale: the anchored position when not zero, the scale when not one.
			if (w.Count > 0 && g.transform is RectTransform rt && rt.anchoredPosition != Vector2.zero) w.Add("at " + P(rt.anchoredPosition));
			// Only the x scale is reported, so a panel scaled (1, 2) reads scale 1 and one scaled
			// (2, 1) reads scale 2.
			if (w.Count > 0 && g.transform is RectTransform && g.transform.localScale != Vector3.one) w.Add("scale " + F(g.transform.localScale.x));
			return w;
		}

		/// <summary>Names from the root down; a name shared by siblings gets its place among them, e.g. Thumb(Clone)[2].</summary>
		public static string Path(GameObject g)
		{
			var parts = new List<string>();
			for (var t = g.transform; t != null; t = t.parent)
			{
				// Siblings are the parent's children, or the scene's roots for a root object; the
				// index counts only same-named siblings in order, so for children A, B, A the
				// second A is A[2].
				var siblings = (t.parent != null ? t.parent.Cast<Transform>() : t.gameObject.scene.GetRootGameObjects().Select(x => x.transform))
					.Where(x => x.name == t.name).ToList();
				parts.Insert(0, siblings.Count > 1 ? $"{t.name}[{siblings.IndexOf(t) + 1}]" : t.name);
			}
			return string.Join("/", parts);
		}

		/// <summary>
		/// Gives up to two decimals with a point in any culture: 3 gives "3", 2.5 gives "2.5" and
		/// 0.333 gives "0.33".
		/// </summary>
		static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
		static string P(Vector2 v) => $"({F(v.x)},{F(v.y)})";
	}
}
