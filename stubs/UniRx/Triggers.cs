// Stand-in for UniRx.Triggers: hidden components turning engine messages into streams, and Button clicks.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx.Triggers
{
	// Each trigger completes its subscribers when its object is destroyed.
	public class ObservableUpdateTrigger : MonoBehaviour
	{
		[NonSerialized] private Subject<Unit> _Update;
		private void Update() => _Update?.OnNext(Unit.Default);
		private void OnDestroy() => _Update?.OnCompleted();
		public IObservable<Unit> UpdateAsObservable() => _Update ?? (_Update = new Subject<Unit>());
	}

	public class ObservableLateUpdateTrigger : MonoBehaviour
	{
		[NonSerialized] private Subject<Unit> _LateUpdate;
		private void LateUpdate() => _LateUpdate?.OnNext(Unit.Default);
		private void OnDestroy() => _LateUpdate?.OnCompleted();
		public IObservable<Unit> LateUpdateAsObservable() => _LateUpdate ?? (_LateUpdate = new Subject<Unit>());
	}

	public class ObservableDestroyTrigger : MonoBehaviour
	{
		[NonSerialized] private Subject<Unit> _Destroy;
		[NonSerialized] private bool _Called;

		private void OnDestroy()
		{
			if (_Called) return;
			_Called = true;
			_Destroy?.OnNext(Unit.Default);
			_Destroy?.OnCompleted();
		}

		public IObservable<Unit> OnDestroyAsObservable() =>
			_Called ? Observable.ReturnUnit() : _Destroy ?? (_Destroy = new Subject<Unit>());
	}

	/// <summary>
	/// Only the enter stream exists here; UniRx's 2D collision trigger also has stay and exit
	/// streams.
	/// </summary>
	public class ObservableCollision2DTrigger : MonoBehaviour
	{
		[NonSerialized] private Subject<Collision2D> _Enter;
		private void OnCollisionEnter2D(Collision2D collision) => _Enter?.OnNext(collision);
		private void OnDestroy() => _Enter?.OnCompleted();
		public IObservable<Collision2D> OnCollisionEnter2DAsObservable() => _Enter ?? (_Enter = new Subject<Collision2D>());
	}

	public static class ObservableTriggerExtensions
	{
		private static T Get<T>(GameObject go) where T : Component, new()
		{
			var t = go.GetComponent<T>();
			return t != null ? t : go.AddComponent<T>();
		}

		private static IObservable<T> Gone<T>() => Observable.Create<T>(o => { o.OnCompleted(); return null; });

		public static IObservable<Unit> UpdateAsObservable(this GameObject go) =>
			go == null ? Gone<Unit>() : Get<ObservableUpdateTrigger>(go).UpdateAsObservable();

		public static IObservable<Unit> UpdateAsObservable(this Component c) =>
			c == null ? Gone<Unit>() : c.gameObject.UpdateAsObservable();

		public static IObservable<Unit> LateUpdateAsObservable(this GameObject go) =>
			go == null ? Gone<Unit>() : Get<ObservableLateUpdateTrigger>(go).LateUpdateAsObservable();

		public static IObservable<Unit> LateUpdateAsObservable(this Component c) =>
			c == null ? Gone<Unit>() : c.gameObject.LateUpdateAsObservable();

		// An object already destroyed sends at once.
		public static IObservable<Unit> OnDestroyAsObservable(this GameObject go) =>
			go == null ? Observable.ReturnUnit() : Get<ObservableDestroyTrigger>(go).OnDestroyAsObservable();

		public static IObservable<Unit> OnDestroyAsObservable(this Component c) =>
			c == null ? Observable.ReturnUnit() : c.gameObject.OnDestroyAsObservable();

		public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this GameObject go) =>
			go == null ? Gone<Collision2D>() : Get<ObservableCollision2DTrigger>(go).OnCollisionEnter2DAsObservable();

		public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this Component c) =>
			c == null ? Gone<Collision2D>() : c.gameObject.OnCollisionEnter2DAsObservable();
	}
}

namespace UniRx
{
	public static class UnityUIComponentExtensions
	{
		// A Unit per click, through button.onClick.
		public static IObservable<Unit> OnClickAsObservable(this Button button) => Observable.Create<Unit>(o =>
		{
			UnityEngine.Events.UnityAction act = () => o.OnNext(Unit.Default);
			button.onClick.AddListener(act);
			return new Disp(() => button.onClick.RemoveListener(act));
		});
	}
}
