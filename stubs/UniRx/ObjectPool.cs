// Stand-in for UniRx.Toolkit.ObjectPool<T>: a pool of components whose objects are deactivated while pooled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Toolkit
{
	public abstract class ObjectPool<T> : IDisposable where T : Component
	{
		private readonly Queue<T> _Pool = new Queue<T>();

		protected abstract T CreateInstance();

		protected virtual void OnBeforeRent(T instance) => instance.gameObject.SetActive(true);

		protected virtual void OnBeforeReturn(T instance) => instance.gameObject.SetActive(false);

		protected virtual void OnClear(T instance)
		{
			if (instance != null) UnityEngine.Object.Destroy(instance.gameObject);
		}

		// Pooled (not rented) instances.
		public int Count => _Pool.Count;

		// A pooled instance (destroyed ones are skipped), or a new one.
		public T Rent()
		{
			T instance = null;
			while (instance == null && _Pool.Count > 0) instance = _Pool.Dequeue();
			if (instance == null) instance = CreateInstance();
			if (instance != null) OnBeforeRent(instance);
			return instance;
		}

		public void Return(T instance)
		{
			if (instance == null) throw new ArgumentNullException(nameof(instance));
			OnBeforeReturn(instance);
			_Pool.Enqueue(instance);
		}

		public void Clear()
		{
			while (_Pool.Count > 0) OnClear(_Pool.Dequeue());
		}

		// Fills the pool to preloadCount, threshold a frame (first batch now; stops on a null); then Unit, completed.
		public IObservable<Unit> PreloadAsync(int preloadCount, int threshold) => Observable.Create<Unit>(o =>
		{
			bool stop = false;
			Action batch = null;
			batch = () =>
			{
				if (stop) return;
				bool made = true;
				for (int i = 0; i < Math.Max(threshold, 1) && Count < preloadCount && made; i++)
				{
					var instance = CreateInstance();
					made = instance != null;
					if (made) Return(instance);
				}
				if (made && Count < preloadCount) FrameScheduler.AfterFrames(1, batch);
				else { o.OnNext(Unit.Default); o.OnCompleted(); }
			};
			batch();
			return new Disp(() => stop = true);
		});

		public void Dispose() => Clear();
	}
}
