// Stand-in for Unity's GameObject (UnityEngine); no engine here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _Comps = new List<Component>();
		internal Transform _Transform;
		internal bool _Active = true;
		internal SceneData _Scene;

		public GameObject() : this("New Game Object", false) { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			_Transform = rect ? new RectTransform() : new Transform();
			_Transform._GameObject = this;
			_Comps.Add(_Transform);
			_Scene = SceneManager.TargetScene;
			EngineLoop._Objects.Add(this);
		}

		public Transform transform => _Transform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity rejects a tag that is not defined in
		/// its tag manager, and CompareTag logs an error for one.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored here; Unity requires a layer from 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool CompareTag(string tag) => this.tag == tag;
		public Scene scene => new Scene(_Scene);
		public bool activeSelf => _Active;
		public bool activeInHierarchy => _Active && (_Transform._Parent == null || _Transform._Parent.gameObject.activeInHierarchy);
		internal bool IsPrefab => _Scene == SceneManager._Prefabs;

		public void SetActive(bool value)
		{
			if (_Active == value) return;
			bool was = activeInHierarchy;
			_Active = value;
			EngineLoop.ActiveChanged(this, was);
		}

		internal void SetScene(SceneData s)
		{
			_Scene = s;
			foreach (var t in _Transform._Children) t.gameObject.SetScene(s);
		}

		internal void Attach(Component c)
		{
			c._GameObject = this;
			c._Seq = ++EngineLoop._Seq;
			_Comps.Add(c);
			EngineLoop._Comps.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// Abstract or non-component types are refused; [RequireComponent] types are added first.
		public Component AddComponent(Type type)
		{
			if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError($"AddComponent: cannot add {type} to {name}");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? ToRect() : _Transform;
			// DisallowMultipleComponent is never checked, so a second copy of such a component is
			// always added; Unity refuses it and logs an error.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineLoop.RequestWake(c);
			return c;
		}

		RectTransform ToRect()
		{
			if (_Transform is RectTransform rt) return rt;
			var old = _Transform;
			rt = new RectTransform { _GameObject = this };
			rt.CopyFrom(old);
			rt._Parent = old._Parent;
			if (rt._Parent != null) rt._Parent._Children[rt._Parent._Children.IndexOf(old)] = rt;
			rt._Children.AddRange(old._Children);
			foreach (var c in rt._Children) c._Parent = rt;
			_Comps[0] = _Transform = rt;
			old._Destroyed = true;
			return rt;
		}

		public T GetComponent<T>()
		{
			foreach (var c in _Comps) if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type) => _Comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => _Comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Walk(list, includeInactive);
			return list.ToArray();
		}

		void Walk<T>(List<T> list, bool all)
		{
			list.AddRange(_Comps.OfType<T>());
			foreach (var t in _Transform._Children) if (all || t.gameObject._Active) t.gameObject.Walk(list, all);
		}

		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default;
			for (var t = _Transform; t != null; t = t._Parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		// To every MonoBehaviour here with a method of that name (any access level).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var c in _Comps.ToArray()) if (c is MonoBehaviour && !c._Destroyed) any |= EngineLoop.Call(c, methodName, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		internal static IEnumerable<GameObject> Live() => EngineLoop._Objects.Where(g => !g._Destroyed && !g.IsPrefab);
		/// <summary>
		/// Matches whole names only; Unity's Find also accepts a path with slashes, such as a
		/// parent's name followed by a child's name.
		/// </summary>
		public static GameObject Find(string name) => Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}
}
