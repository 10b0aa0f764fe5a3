// Host-only control of the engine stand-in (not part of Unity): scene list, frames, prefabs, pointer, collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityHost
{
	public static class Engine
	{
		static readonly Dictionary<string, GameObject> _Prefabs = new Dictionary<string, GameObject>();
		static Vector3 _Pointer;
		static bool _Pressed;

		// Application.persistentDataPath: UNITYGAME_SAVE_DIR, else ./save.
		public static string PersistentDataPath { get; set; } =
			Path.GetFullPath(Environment.GetEnvironmentVariable("UNITYGAME_SAVE_DIR") is string d && d != "" ? d : "save");
		public static bool InternetReachable { get; set; } = true;
		// Set by Application.Quit (or the host).
		public static bool QuitRequested { get; set; }
		// Exceptions thrown by game code inside messages, coroutines and hooks (also printed to standard error).
		public static List<Exception> Errors { get; } = new List<Exception>();

		public static void RegisterScene(int buildIndex, string name, Action build) => SceneManager._Build[buildIndex] = (name, build);
		public static void SetLayer(int layer, string name) => LayerMask._Names[layer] = name;

		// Loads scene 0 now; its Start calls come with the first Step.
		public static void Boot()
		{
			if (!SceneManager._Build.ContainsKey(0)) throw new InvalidOperationException("No scene with build index 0 is registered.");
			EngineLoop._Booted = true;
			SceneManager.Load(0, LoadSceneMode.Single);
			EngineLoop.EndFrame();
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) EngineLoop.Step();
		}

		// Destroys everything and forgets scenes, prefabs, layers, time and settings made by the game.
		public static void Reset()
		{
			EngineLoop.Clear();
			SceneManager.Clear();
			Resources.Clear();
			Time.Reset();
			LayerMask.Restore();
			Debug.unityLogger.logEnabled = true;
			_Prefabs.Clear();
			Errors.Clear();
			QuitRequested = false;
			_Pressed = false;
			Input.SetPointer(_Pointer = Vector3.zero, false);
			Input.EndFrame();
			Input.multiTouchEnabled = true;
			InternetReachable = true;
			IronSourceSwitch.Reset();
			UnityGame.Utility.Plugins.Reset();
			NictServer.Stop();
			NictServer.Silent = false;
			NictServer.FixedTime = null;
		}

		// A root kept out of every scene: never woken, found or updated; Instantiate clones it.
		public static GameObject Prefab(string name)
		{
			var g = new GameObject(name);
			g._Scene = SceneManager._Prefabs;
			return _Prefabs[name] = g;
		}

		internal static GameObject FindPrefab(string name) => _Prefabs.TryGetValue(name, out var g) && g != null ? g : null;

		// As Unity's loader sets serialized fields: by name at any access level, walking base classes.
		// A GameObject given for a component field passes its component of that type; a List field takes any sequence.
		public static void SetField(object target, string field, object value)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null) continue;
				f.SetValue(target, Convert(value, f.FieldType));
				return;
			}
			throw new MissingFieldException(target.GetType().FullName, field);
		}

		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (v is GameObject g && typeof(Component).IsAssignableFrom(t)) return g.GetComponent(t);
			if (v is Component c && t == typeof(GameObject)) return c.gameObject;
			if (t.IsEnum) return Enum.ToObject(t, v);
			if (v is IEnumerable e && t.IsGenericType && typeof(IList).IsAssignableFrom(t))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in e) list.Add(Convert(x, t.GetGenericArguments()[0]));
				return list;
			}
			return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		// What Input reports from the next frame on.
		public static void PointerDown(Vector3 screen) { _Pointer = screen; _Pressed = true; Input.SetPointer(screen, true); }
		public static void PointerMove(Vector3 screen) { _Pointer = screen; Input.SetPointer(screen, _Pressed); }
		public static void PointerUp() { _Pressed = false; Input.SetPointer(_Pointer, false); }

		// OnCollisionEnter2D to the behaviours of a (other = b) and of b (other = a), and of their Rigidbody2D's objects.
		public static void Collide(GameObject a, GameObject b, Vector2 point)
		{
			Hit(a, b, point);
			Hit(b, a, point);
		}

		static void Hit(GameObject self, GameObject other, Vector2 point)
		{
			if (self == null || other == null || !self.activeInHierarchy) return;
			var col = other.GetComponent<Collider2D>() ?? other.GetComponentInChildren<Collider2D>(true);
			var hit = new Collision2D(other, col, point);
			var rb = self.GetComponentInParent<Rigidbody2D>();
			var targets = rb == null || rb.gameObject == self ? new[] { self } : new[] { self, rb.gameObject };
			foreach (var g in targets)
				foreach (var c in g._Comps.ToArray())
					if (c is MonoBehaviour && !c._Destroyed) EngineLoop.Call(c, "OnCollisionEnter2D", hit, true);
		}

		// OnApplicationPause(paused) to every active, enabled behaviour.
		public static void Pause(bool paused)
		{
			foreach (var c in EngineLoop._Comps.ToArray()) if (c is MonoBehaviour && c._Live) EngineLoop.Call(c, "OnApplicationPause", paused, true);
		}

		// Live scene objects (inactive ones too, not prefabs) in creation order.
		public static GameObject[] AllObjects() => GameObject.Live().ToArray();
		public static Scene[] LoadedScenes() => SceneManager._Loaded.Select(s => new Scene(s)).ToArray();
	}
}
