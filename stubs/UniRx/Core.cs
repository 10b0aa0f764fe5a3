// Stand-in for UniRx's core types (Unit, Subject<T>, ReactiveProperty<T>) and a frame scheduler on the engine loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}

	// Observer from delegates; ignores everything after it has stopped (completed, failed or disposed).
	internal class Obs<T> : IObserver<T>
	{
		private readonly Action<T> _Next;
		private readonly Action<Exception> _Error;
		private readonly Action _Done;
		public bool Stopped;

		public Obs(Action<T> next, Action<Exception> error, Action done) { _Next = next; _Error = error; _Done = done; }
		public void OnNext(T value) { if (!Stopped) _Next?.Invoke(value); }
		public void OnError(Exception e) { if (Stopped) return; Stopped = true; _Error?.Invoke(e); }
		public void OnCompleted() { if (Stopped) return; Stopped = true; _Done?.Invoke(); }
	}

	internal class Disp : IDisposable
	{
		public static readonly IDisposable Empty = new Disp(null);
		private Action _Act;
		public Disp(Action act) { _Act = act; }
		public void Dispose() { var a = _Act; _Act = null; a?.Invoke(); }
	}

	public class Subject<T> : IObservable<T>, IObserver<T>, IDisposable
	{
		private List<IObserver<T>> _Observers = new List<IObserver<T>>();
		private bool _Stopped;
		private Exception _Error;

		public void OnNext(T value) { if (!_Stopped) foreach (var o in _Observers.ToArray()) o.OnNext(value); }

		public void OnError(Exception error) => Stop(error);
		public void OnCompleted() => Stop(null);

		private void Stop(Exception error)
		{
			if (_Stopped) return;
			_Stopped = true; _Error = error;
			var all = _Observers.ToArray(); _Observers.Clear();
			foreach (var o in all) if (error != null) o.OnError(error); else o.OnCompleted();
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (_Stopped)
			{
				if (_Error != null) observer.OnError(_Error); else observer.OnCompleted();
				return Disp.Empty;
			}
			_Observers.Add(observer);
			return new Disp(() => _Observers.Remove(observer));
		}

		public void Dispose() { _Stopped = true; _Observers.Clear(); }
	}

	// Holds a value; subscribers get the current value at once, then every change (an equal value is not sent).
	public class ReactiveProperty<T> : IObservable<T>, IDisposable
	{
		private T _Value;
		private readonly Subject<T> _Subject = new Subject<T>();
		private bool _Disposed;

		public ReactiveProperty() { }
		public ReactiveProperty(T initialValue) { _Value = initialValue; }

		public T Value
		{
			get => _Value;
			set
			{
				if (EqualityComparer<T>.Default.Equals(_Value, value)) return;
				_Value = value;
				_Subject.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (_Disposed) { observer.OnCompleted(); return Disp.Empty; }
			observer.OnNext(_Value);
			return _Subject.Subscribe(observer);
		}

		public void Dispose() { _Disposed = true; _Subject.OnCompleted(); }
	}

	// Runs actions due by Time.time (scaled) or frame count, and ones posted from threads, at EngineLoop.BeforeUpdate.
	internal static class FrameScheduler
	{
		private class Item : IDisposable
		{
			public float Time;
			public int Frame = -1;
			public Action Act;
			public void Dispose() => Act = null;
		}

		private static List<Item> _Items = new List<Item>();
		private static readonly ConcurrentQueue<Action> _Posted = new ConcurrentQueue<Action>();
		private static int _LastFrame;

		public static IDisposable After(TimeSpan delay, Action act) =>
			Add(new Item { Time = UnityEngine.Time.time + (float)delay.TotalSeconds, Act = act });

		public static IDisposable AfterFrames(int frames, Action act) =>
			Add(new Item { Frame = UnityEngine.Time.frameCount + Math.Max(frames, 0), Act = act });

		// From any thread; runs at the next frame (Hook() first, on the engine thread).
		public static void Post(Action act) => _Posted.Enqueue(act);
		private static Item Add(Item item) { Hook(); _Items.Add(item); return item; }

		// Registers Tick exactly once (again after an engine reset that cleared the event).
		public static void Hook()
		{
			CheckReset();
			EngineLoop.BeforeUpdate -= Tick;
			EngineLoop.BeforeUpdate += Tick;
		}

		// The frame count going back means an engine reset: drop the old run's work.
		private static void CheckReset()
		{
			int frame = UnityEngine.Time.frameCount;
			if (frame < _LastFrame)
			{
				_Items.Clear();
				while (_Posted.TryDequeue(out _)) { }
			}
			_LastFrame = frame;
		}

		private static bool IsDue(Item i) =>
			i.Frame >= 0 ? UnityEngine.Time.frameCount >= i.Frame : UnityEngine.Time.time >= i.Time - 1e-4f;

		private static void Tick()
		{
			CheckReset();
			while (_Posted.TryDequeue(out var posted)) posted();
			var due = _Items.FindAll(IsDue);
			_Items.RemoveAll(IsDue);
			for (int k = 0; k < due.Count; k++)
			{
				var a = due[k].Act;
				due[k].Act = null;
				try { a?.Invoke(); }
				catch { _Items.AddRange(due.GetRange(k + 1, due.Count - k - 1)); throw; }
			}
		}
	}
}
