/*
 * Lets callers play a video ad through static methods that forward to the most recently started
 * subclass instance. Show stores the completion callback and pushes true on the showing stream
 * before ShowAd. Subclasses call OpenAd and CloseAd to pause and resume the music, and Complete to
 * run the stored callback.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App.Manager;

namespace UnityGame.Ad
{
	public abstract class AdVideo : MonoBehaviour
	{
		private static AdVideo _Instance;

		protected ReactiveProperty<bool> _StreamLoad = new ReactiveProperty<bool>();
		protected Subject<bool> _StreamShowing = new Subject<bool>();

		private UnityAction _CompleteCallback;

		protected abstract void ShowAd();

		protected virtual void Start()
		{
			_Instance = this;
		}

		protected void OpenAd()
		{
			SoundManager.Instance?.PauseBgm();
		}

		protected void CloseAd()
		{
			SoundManager.Instance?.ResumeBgm();
			_StreamShowing?.OnNext(false);
		}

		protected void Complete()
		{
			_CompleteCallback?.Invoke();
			// Cleared after invoking, so a second Complete for the same show does nothing.
			_CompleteCallback = null;
		}

		public static void Show(UnityAction cb)
		{
			if (_Instance == null)
			{
				return;
			}

			_Instance._StreamShowing?.OnNext(true);
			_Instance._CompleteCallback = cb;
			_Instance.ShowAd();
		}

		public static IObservable<bool> OnStream() => _Instance == null ? null : _Instance._StreamLoad;

		public static IObservable<bool> OnStreamShowing() => _Instance == null ? null : _Instance._StreamShowing;
	}
}
