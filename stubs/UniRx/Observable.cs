// Stand-in for UniRx's Observable factories and operators, Subscribe overloads and AddTo; timers run on the engine clock.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UniRx.Triggers;

namespace UniRx
{
	internal class AnonymousObservable<T> : IObservable<T>
	{
		private readonly Func<IObserver<T>, IDisposable> _Subscribe;
		public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { _Subscribe = subscribe; }
		public IDisposable Subscribe(IObserver<T> observer) => _Subscribe(observer) ?? Disp.Empty;
	}

	public static class Observable
	{
		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

		public static IObservable<T> Return<T>(T value) => Create<T>(o => { o.OnNext(value); o.OnCompleted(); return null; });

		public static IObservable<Unit> ReturnUnit() => Return(Unit.Default);

		// Unit on the next frame, then completes.
		public static IObservable<Unit> NextFrame() => ReturnUnit().DelayFrame(1);

		/// <summary>
		/// With no sources the stream never completes, since left starts at 0 and is never counted
		/// down; UniRx's Merge completes at once in that case.
		/// </summary>
		public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Create<T>(o =>
		{
			int left = sources.Length;
			var subs = new List<IDisposable>();
			foreach (var s in sources)
				subs.Add(s.Subscribe(new Obs<T>(o.OnNext, o.OnError, () => { if (--left == 0) o.OnCompleted(); })));
			return new Disp(() => subs.ForEach(d => d.Dispose()));
		});

		public static IObservable<T> Merge<T>(this IObservable<T> first, IObservable<T> second) => Merge(new[] { first, second });

		/// <summary>
		/// A throwing predicate throws out of OnNext here, instead of being passed to OnError as
		/// UniRx operators do.
		/// </summary>
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
			Create<T>(o => source.Subscribe(new Obs<T>(x => { if (predicate(x)) o.OnNext(x); }, o.OnError, o.OnCompleted)));

		public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Create<T>(o =>
		{
			if (count <= 0) { o.OnCompleted(); return null; }
			int left = count;
			bool done = false;
			IDisposable sub = null;
			sub = source.Subscribe(new Obs<T>(x =>
			{
				if (done) return;
				if (--left == 0) done = true;
				o.OnNext(x);
				if (done) { o.OnCompleted(); sub?.Dispose(); }
			}, o.OnError, o.OnCompleted));
			if (done) sub.Dispose();
			return sub;
		});

		// Items and completion are sent by `at`.
		private static IObservable<T> Later<T>(IObservable<T> source, Action<Action> at) => Create<T>(o =>
		{
			bool stop = false;
			var sub = source.Subscribe(new Obs<T>(
				x => at(() => { if (!stop) o.OnNext(x); }),
				e => { if (!stop) o.OnError(e); },
				() => at(() => { if (!stop) o.OnCompleted(); })));
			return new Disp(() => { stop = true; sub.Dispose(); });
		});

		// Delay on scaled Time.time.
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) =>
			Later(source, a => FrameScheduler.After(dueTime, a));

		public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) =>
			Later(source, a => FrameScheduler.AfterFrames(frameCount, a));

		// Passes an item, then drops items until dueTime of scaled Time.time has passed.
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => Create<T>(o =>
		{
			float next = float.MinValue;
			return source.Subscribe(new Obs<T>(x =>
			{
				if (Time.time < next - 1e-4f) return;
				next = Time.time + (float)dueTime.TotalSeconds;
				o.OnNext(x);
			}, o.OnError, o.OnCompleted));
		});

		// OnError(TimeoutException) if no item comes within dueTime (scaled Time.time) of the start or last item.
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Create<T>(o =>
		{
			bool done = false;
			IDisposable sub = null, timer = null;
			Action arm = () =>
			{
				timer?.Dispose();
				timer = FrameScheduler.After(dueTime, () =>
				{
					if (done) return;
					done = true;
					sub?.Dispose();
					o.OnError(new TimeoutException());
				});
			};
			arm();
			sub = source.Subscribe(new Obs<T>(
				x => { if (done) return; arm(); o.OnNext(x); },
				e => { if (done) return; done = true; timer.Dispose(); o.OnError(e); },
				() => { if (done) return; done = true; timer.Dispose(); o.OnCompleted(); }));
			return new Disp(() => { done = true; timer.Dispose(); sub.Dispose(); });
		});

		// Emits the operation once it has completed, then completes.
		public static IObservable<AsyncOperation> AsObservable(this AsyncOperation operation) => Create<AsyncOperation>(o =>
		{
			bool stop = false;
			operation.completed += op => { if (stop) return; stop = true; o.OnNext(op); o.OnCompleted(); };
			return new Disp(() => stop = true);
		});

		private static void Throw(Exception e) => ExceptionDispatchInfo.Capture(e).Throw();

		public static IDisposable Subscribe<T>(this IObservable<T> source) => Subscribe(source, null, Throw, null);

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => Subscribe(source, onNext, Throw, null);

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
			Subscribe(source, onNext, onError, null);

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) =>
			Subscribe(source, onNext, Throw, onCompleted);

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			var observer = new Obs<T>(onNext, onError, onCompleted);
			var sub = source.Subscribe(observer);
			return new Disp(() => { observer.Stopped = true; sub.Dispose(); });
		}

		// Disposed when the object is destroyed (at once if it already is).
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null) { disposable.Dispose(); return disposable; }
			gameObject.OnDestroyAsObservable().Subscribe(_ => disposable.Dispose());
			return disposable;
		}

		public static T AddTo<T>(this T disposable, Component component) where T : IDisposable =>
			AddTo(disposable, component == null ? null : component.gameObject);
	}
}
