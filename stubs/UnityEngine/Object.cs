// Stand-in for Unity's Object (UnityEngine): destroyed objects compare as null; Instantiate clones serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int _NextId;
		readonly int _Id = ++_NextId;
		internal bool _Destroyed;
		string _Name = "";

		public virtual string name { get => _Name; set => _Name = value; }
		public int GetInstanceID() => _Id;
		/// <summary>
		/// Plain reference identity, unlike Unity, whose Equals also treats a destroyed object as
		/// equal to null; here only ==, != and the bool conversion see destruction.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => _Id;

		static bool Dead(Object o) => o is null || o._Destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		// At the end of the frame (or t seconds of scaled time later): a GameObject with its children, or one component.
		public static void Destroy(Object obj) => EngineLoop.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => EngineLoop.Destroy(obj, t);

		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g._Transform.root.gameObject.SetScene(SceneManagement.SceneManager._Kept);
		}

		// Components of live (not prefab) active objects.
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		/// <summary>
		/// Only components are searched, so FindObjectsOfType&lt;GameObject&gt;() or a search for
		/// ScriptableObjects always gives an empty array here, where Unity returns the loaded
		/// objects of that type.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.Live().Where(g => g.activeInHierarchy).SelectMany(g => g._Comps).OfType<T>().ToArray();

		public static T Instantiate<T>(T original, Transform parent = null) where T : Object => (T)Clone(original, parent, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object =>
			(T)Clone(original, parent, true, position, rotation);

		static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			var src = original as GameObject ?? ((Component)original).gameObject;
			var comps = new List<Component>();
			var go = CloneTree(src, map, comps);
			go.name = src.name + "(Clone)";
			foreach (var c in comps)
			{
				var n = (Component)map[c];
				CopyFields(c, n, map, 0);
				if (c is Behaviour b) ((Behaviour)n)._Enabled = b._Enabled;
			}
			if (parent != null) go._Transform.SetParentRaw(parent);
			if (place) { go._Transform.position = pos; go._Transform.rotation = rot; }
			foreach (var c in comps) EngineLoop.RequestWake((Component)map[c]);
			return map[original];
		}

		static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map, List<Component> comps)
		{
			var g = new GameObject(s.name, s._Transform is RectTransform) { _Active = s._Active, tag = s.tag, layer = s.layer };
			g._Transform.CopyFrom(s._Transform);
			map[s] = g;
			map[s._Transform] = g._Transform;
			foreach (var c in s._Comps)
			{
				if (c is Transform) continue;
				var n = (Component)New(c.GetType());
				g.Attach(n);
				map[c] = n;
				comps.Add(c);
			}
			foreach (var t in s._Transform._Children) CloneTree(t.gameObject, map, comps)._Transform.SetParentRaw(g._Transform);
			return g;
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// Engine types (UnityEngine*) keep every field; game types the ones Unity serializes.
		static readonly Dictionary<Type, FieldInfo[]> _Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly object Skip = new object();
		static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

		static FieldInfo[] Fields(Type type)
		{
			if (_Fields.TryGetValue(type, out var a)) return a;
			var list = new List<FieldInfo>();
			for (var k = type; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
				&& k != typeof(Behaviour) && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsEngine(k) || (!f.IsInitOnly && ((int)f.Attributes & 0x80) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
						list.Add(f);
			return _Fields[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in Fields(from.GetType()))
			{
				var v = Copy(f.GetValue(from), map, depth, IsEngine(f.DeclaringType));
				if (v != Skip) f.SetValue(to, v);
			}
		}

		// References into the cloned tree go to the clones; lists and serializable classes are copied deep.
		static object Copy(object v, Dictionary<Object, Object> map, int depth, bool engine)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Delegate _: return Skip;
			}
			var t = v.GetType();
			// Structs are returned as they are, so a list or object reference inside one is shared
			// with the original, where Unity deep copies it and points it at the clone.
			if (t.IsValueType) return v;
			if (depth > 8) return Skip;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var x = Copy(a.GetValue(i), map, depth + 1, engine); if (x != Skip) n.SetValue(x, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { var x = Copy(e, map, depth + 1, engine); if (x != Skip) n.Add(x); }
				return n;
			}
			if (IsEngine(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")))
			{
				var n = New(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return engine ? v : Skip;
		}
	}
}
