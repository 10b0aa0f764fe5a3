// Stand-in for Unity's Component, Behaviour, MonoBehaviour and coroutines (UnityEngine); coroutines resume after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _GameObject;
		internal int _Seq;
		internal bool _Awake, _Live, _Started;

		public GameObject gameObject => _GameObject;
		public Transform transform => _GameObject?._Transform;
		public override string name { get => _GameObject?.name; set { if (_GameObject != null) _GameObject.name = value; } }
		public string tag { get => _GameObject.tag; set => _GameObject.tag = value; }
		public bool CompareTag(string tag) => _GameObject.CompareTag(tag);

		public T GetComponent<T>() => _GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => _GameObject.GetComponent(type);
		public T[] GetComponents<T>() => _GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => _GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => _GameObject.GetComponentInParent<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			_GameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool _Enabled = true;

		public bool enabled
		{
			get => _Enabled;
			set
			{
				if (_Enabled == value) return;
				_Enabled = value;
				// Setting enabled on a destroyed behaviour here only stores the flag and calls no
				// OnEnable or OnDisable, where Unity throws a MissingReferenceException.
				if (_Destroyed) return;
				if (value) EngineLoop.RequestWake(this);
				else EngineLoop.Sleep(this);
			}
		}

	}

	public class MonoBehaviour : Behaviour
	{
		// Runs to the first yield now; stops when the object is destroyed or deactivated.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			EngineLoop._Routines.Add(c);
			c.Run();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (var r in EngineLoop._Routines) if (ReferenceEquals(r._Owner, this)) r._Done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _Seconds;
		public WaitForSeconds(float seconds) { _Seconds = seconds; }
	}

	// Resumes after LateUpdate and the EndOfFrame hook of the frame.
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _Owner;
		internal bool _Done;
		readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		object _Wait;
		int _Frame;
		double _Until;

		internal Coroutine(MonoBehaviour owner, IEnumerator e) { _Owner = owner; _Stack.Push(e); }

		// A yielded IEnumerator runs nested at once; the caller goes on in the frame it ends.
		internal void Run()
		{
			while (_Stack.Count > 0 && !_Done)
			{
				var e = _Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { EngineLoop.Report(x); break; }
				if (!more) { _Stack.Pop(); continue; }
				if (e.Current is IEnumerator n) { _Stack.Push(n); continue; }
				_Wait = e.Current;
				_Frame = Time.frameCount;
				_Until = _Wait is WaitForSeconds w ? Time._Time + w._Seconds : 0;
				return;
			}
			_Done = true;
			// Whoever waits on this one goes on in the same frame.
			foreach (var r in EngineLoop._Routines.ToArray()) if (!r._Done && r._Wait == this) r.Run();
		}

		bool Ready => _Wait switch
		{
			Coroutine c => c._Done,
			AsyncOperation op => op.isDone,
			WaitForEndOfFrame _ => EngineLoop._EndPhase,
			WaitForSeconds _ => Time._Time >= _Until - 1e-6 && Time.frameCount > _Frame,
			_ => Time.frameCount > _Frame,
		};

		internal void Tick()
		{
			if (_Done || EngineLoop._EndPhase != (_Wait is WaitForEndOfFrame)) return;
			if (_Owner == null || !_Owner.gameObject.activeInHierarchy) _Done = true;
			else if (Ready) Run();
		}
	}
}
