/*
 * Shows, hides and reloads one ad view, with a static field tracking which instance last took
 * over. Start clears the visible flag, calls SetInstance, loads in setup mode and creates the
 * texture. ShowBase and LoadBase first take over when another instance was current, calling
 * ChangeInstance before the reload. _IsShow makes a repeated ShowBase or HideBase call return
 * without doing anything.
 */
using System;
using UnityEngine;

namespace UnityGame.Ad
{
	public abstract class AdBase : MonoBehaviour
	{
		protected bool _IsShow;
		/// <summary>
		/// Static, so one value is shared by every AdBase subclass and compared by reference in
		/// ShowBase and LoadBase.
		/// </summary>
		protected static AdBase _CurrentInstance;


		// 派生先
		protected abstract void SetInstance(AdBase instance);
		protected abstract void ShowAd();
		protected abstract void HideAd();
		protected abstract void LoadAd(bool isSetup);
		protected abstract void CreateTexture();


		// 派生元
		protected virtual void PostHideAd()
		{
		}

		protected virtual void ChangeInstance()
		{
		}

		protected virtual void Start()
		{
			_IsShow = false;
			SetInstance(this);
			LoadAd(true);
			CreateTexture();
		}

		public void ShowBase()
		{
			if (_IsShow)
			{
				return;
			}

			_IsShow = true;

			// ロード済みでも広告IDを切り替える
			if (_CurrentInstance != this)
			{
				_CurrentInstance = this;
				ChangeInstance();

				// リロード
				LoadAd(false);
			}

			// 表示
			ShowAd();
		}

		public void HideBase()
		{
			if (!_IsShow)
			{
				return;
			}

			_IsShow = false;

			HideAd();
			PostHideAd();
		}

		public void LoadBase()
		{
			// ロード済みでも広告IDを切り替える
			if (_CurrentInstance != this)
			{
				_CurrentInstance = this;
				ChangeInstance();
			}

			LoadAd(false);
			// Loading never leaves the ad visible, so the next ShowBase shows it again.
			_IsShow = false;
			HideAd();
		}

		protected void CreateTexture(int width, int height, Func<int, int> offset = null)
		{
		}

		private void CreateTexture(int x, int y, int width, int height)
		{
		}

		private void OnGUI()
		{
		}
	}
}
