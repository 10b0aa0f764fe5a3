/*
 * Lets callers show an interstitial ad through static methods that forward to the most recently
 * started subclass instance. Show pushes true on the showing stream before ShowAd, and subclasses
 * call OpenAd and CloseAd to pause and resume the background music. CloseAd also pushes false.
 */
using System;
using UniRx;
using UnityEngine;
using UnityGame.App.Manager;

namespace UnityGame.Ad
{
	public abstract class AdInterstitial : MonoBehaviour
	{
		private static AdInterstitial _Instance;

		protected Subject<bool> _StreamShowing = new Subject<bool>();


		protected abstract void ShowAd();


		protected virtual void Start()
		{
			_Instance = this;
		}

		public static void Show()
		{
			if (_Instance == null)
			{
				return;
			}

			_Instance._StreamShowing?.OnNext(true);
			_Instance?.ShowAd();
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

		public static IObservable<bool> OnStreamShowing() => _Instance == null ? null : _Instance._StreamShowing;
	}
}
