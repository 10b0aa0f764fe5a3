// Stand-in for Unity's player loop (UnityEngine): frame order, messages by name, waking, destroying, coroutines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// Host-only hooks; the frame itself is run by UnityHost.Engine.Step.
	public static class EngineLoop
	{
		public static event Action BeforeUpdate;
		public static event Action AfterUpdate;
		public static event Action EndOfFrame;
		public static int Frame => Time.frameCount;

		internal static readonly List<GameObject> _Objects = new List<GameObject>();
		internal static readonly List<Component> _Comps = new List<Component>();
		internal static readonly List<Coroutine> _Routines = new List<Coroutine>();
		static readonly List<Component> _Unstarted = new List<Component>();
		static readonly List<Component> _Pending = new List<Component>();
		static readonly List<(Object Obj, double Due)> _Doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> _Msgs = new Dictionary<(Type, string), MethodInfo>();
		internal static int _Defer, _Seq;
		internal static bool _Booted, _EndPhase;

		internal static void Step()
		{
			Time.Advance();
			foreach (var c in _Unstarted.OrderBy(x => x._Seq).ToList())
			{
				if (c._Destroyed) _Unstarted.Remove(c);
				else if (c._Live) { _Unstarted.Remove(c); c._Started = true; Call(c, "Start"); }
			}
			Fire(BeforeUpdate);
			// No FixedUpdate or physics step runs anywhere in this loop, unlike Unity's player
			// loop.
			Each("Update");
			Fire(AfterUpdate);
			Resume(false);
			Each("LateUpdate");
			Fire(EndOfFrame);
			// End-of-frame coroutines resume here, before OnGUI; in Unity, WaitForEndOfFrame
			// resumes after OnGUI and rendering.
			Resume(true);
			Each("OnGUI");
			EndFrame();
			Input.EndFrame();
		}

		// Pending destroys, then queued scene loads (whose wakes may destroy more).
		internal static void EndFrame()
		{
			Reap();
			SceneManager.Process();
			Reap();
			_Comps.RemoveAll(c => c._Destroyed);
			_Objects.RemoveAll(g => g._Destroyed);
		}

		static void Resume(bool endPhase)
		{
			_EndPhase = endPhase;
			foreach (var r in _Routines.ToArray()) r.Tick();
			_Routines.RemoveAll(r => r._Done);
			_EndPhase = false;
		}

		static void Each(string msg)
		{
			foreach (var c in _Comps.ToArray()) if (c._Live && c._Started && !c._Destroyed) Call(c, msg);
		}

		static void Fire(Action a)
		{
			if (a != null) foreach (Action d in a.GetInvocationList()) Guard(d);
		}

		internal static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			UnityHost.Engine.Errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		// The most derived method of that name (any access level) with no parameter, or one when withArg.
		internal static bool Call(object target, string name, object arg = null, bool withArg = false)
		{
			var type = target.GetType();
			if (!_Msgs.TryGetValue((type, name), out var m))
			{
				for (var k = type; k != null && m == null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
					m = k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters);
				_Msgs[(type, name)] = m;
			}
			if (m == null) return false;
			int n = m.GetParameters().Length;
			if (n == 1 && !withArg) return false;
			Guard(() => m.Invoke(target, n == 0 ? null : new[] { arg }));
			return true;
		}

		static bool Enabled(Component c) => !(c is Behaviour b) || b._Enabled;

		// AddComponent, Instantiate, activation, enabling: wake now, or after the scene being built.
		internal static void RequestWake(Component c)
		{
			if (c._Destroyed || c is Transform || c.gameObject.IsPrefab) return;
			if (_Defer > 0 || !_Booted) { if (!_Pending.Contains(c)) _Pending.Add(c); return; }
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void WakePending()
		{
			var list = _Pending.OrderBy(c => c._Seq).ToList();
			_Pending.Clear();
			foreach (var c in list) if (!c._Destroyed && !c.gameObject.IsPrefab && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c._Awake) { c._Awake = true; Call(c, "Awake"); }
			if (c._Destroyed || c._Live || !Enabled(c) || !c.gameObject.activeInHierarchy) return;
			c._Live = true;
			Call(c, "OnEnable");
			if (!c._Started && !_Unstarted.Contains(c)) _Unstarted.Add(c);
		}

		// OnDisable; deactivating and destroying also stop the coroutines.
		internal static void Sleep(Component c, bool stop = false)
		{
			if (stop) (c as MonoBehaviour)?.StopAllCoroutines();
			if (!c._Live) return;
			c._Live = false;
			Call(c, "OnDisable");
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was != now && !g._Destroyed) Activate(g, now);
		}

		static void Activate(GameObject g, bool on)
		{
			foreach (var c in g._Comps.ToArray())
			{
				if (on) RequestWake(c);
				else Sleep(c, true);
			}
			foreach (var t in g._Transform._Children.ToArray()) if (t.gameObject._Active) Activate(t.gameObject, on);
		}

		internal static void Destroy(Object o, float t)
		{
			if (o != null) _Doomed.Add((o, Time._Time + t));
		}

		static void Reap()
		{
			for (int i = 0; i < _Doomed.Count; i++)
			{
				if (_Doomed[i].Due > Time._Time + 1e-6) continue;
				var o = _Doomed[i].Obj;
				_Doomed.RemoveAt(i--);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			// Destroying a Transform returns here without a word; Unity logs an error and refuses
			// instead.
			if (o is null || o._Destroyed || o is Transform) return;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Collect(g, all);
				foreach (var x in all) foreach (var c in x._Comps.ToArray()) Sleep(c, true);
				foreach (var x in all) foreach (var c in x._Comps.ToArray()) if (c._Awake && !c._Destroyed) Call(c, "OnDestroy");
				foreach (var x in all) { x._Destroyed = true; foreach (var c in x._Comps) c._Destroyed = true; }
				g._Transform.SetParentRaw(null);
			}
			else if (o is Component c)
			{
				Sleep(c, true);
				if (c._Awake) Call(c, "OnDestroy");
				c._Destroyed = true;
				c.gameObject._Comps.Remove(c);
			}
			else o._Destroyed = true;
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (var t in g._Transform._Children) Collect(t.gameObject, all);
		}

		internal static void Clear()
		{
			foreach (var g in _Objects.ToArray()) if (!g._Destroyed && g._Transform._Parent == null) DestroyNow(g);
			_Objects.Clear(); _Comps.Clear(); _Routines.Clear(); _Unstarted.Clear(); _Pending.Clear(); _Doomed.Clear();
			_Defer = 0;
			_Booted = false;
		}
	}
}
