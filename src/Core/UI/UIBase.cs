using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App.Manager;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// A panel (child 0, hidden until opened) with an optional background and tap mask. Open shows
	/// them and runs OpenAnim; Close runs CloseAnim and then hides them.
	/// </summary>
	public class UIBase : MonoBehaviour
	{
		/// <summary>
		/// Shown behind the panel while it is open, when IsEnableBg is true.
		/// </summary>
		[SerializeField] private GameObject _Bg = null;

		/// <summary>
		/// Catches taps outside the panel while it is open, when IsBgMask is true.
		/// </summary>
		[SerializeField] private GameObject _BgMask = null;

		protected GameObject _UI;
		protected Vector2 _CanvasSize;
		protected PopupParam _PopupParam;

		private Subject<Unit> _StreamOpen = new Subject<Unit>();

		public virtual bool IsEnableBg => true;
		public virtual bool IsBgMask => true;
		protected virtual float AnimSec => 0.2f;

		private bool _IsOpen;

		#region Awake, etc...
		protected virtual void Awake()
		{
			_UI = transform.GetChild(0).gameObject;
			_UI.SetActive(false);
			SetActiveBg(false);
			_CanvasSize = GetCanvasSize();
		}
		#endregion

		#region Functions
		/// <summary>
		/// Fires on each Open, after the panel is shown and before OpenAnim starts.
		/// </summary>
		public IObservable<Unit> OnOpen()
		{
			return _StreamOpen;
		}

		public void Open(PopupParam param)
		{
			_PopupParam = param;
			Open();
		}

		/// <summary>
		/// Opening again while open runs OnOpen and the open animation again.
		/// </summary>
		public void Open()
		{
			_IsOpen = true;
			_CanvasSize = GetCanvasSize();
			LeanTween.cancel(_UI);
			SetActiveBg(true);
			_UI.SetActive(true);
			_StreamOpen.OnNext(Unit.Default);
			OpenAnim(() => { });
		}

		public void Close()
		{
			_IsOpen = false;
			LeanTween.cancel(_UI);
			CloseAnim(() =>
			{
				// An Open during the close animation keeps the panel.
				if (_IsOpen)
				{
					return;
				}
				_UI.SetActive(false);
				SetActiveBg(false);
			});
		}

		/// <summary>
		/// Closes the panel as decided.
		/// </summary>
		public virtual void OnDecide()
		{
			Close();
		}

		public void PlaySeDecide()
		{
			SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
		}

		/// <summary>
		/// Grows the panel from nothing over AnimSec, then cb.
		/// </summary>
		protected virtual void OpenAnim(UnityAction cb)
		{
			Scale(0f, 1f, cb);
		}

		/// <summary>
		/// Shrinks the panel to nothing over AnimSec, then cb.
		/// </summary>
		protected virtual void CloseAnim(UnityAction cb)
		{
			Scale(1f, 0f, cb);
		}

		private void Scale(float from, float to, UnityAction cb)
		{
			if (AnimSec <= 0f)
			{
				_UI.transform.localScale = Vector3.one;
				cb?.Invoke();
				return;
			}

			_UI.transform.localScale = Vector3.one * from;
			LeanTween.scale(_UI, Vector3.one * to, AnimSec).setOnComplete(() =>
			{
				// A closed panel keeps its size for the next open.
				_UI.transform.localScale = Vector3.one;
				cb?.Invoke();
			});
		}

		private void SetActiveBg(bool active)
		{
			if (_Bg != null)
			{
				_Bg.SetActive(active && IsEnableBg);
			}
			if (_BgMask != null)
			{
				_BgMask.SetActive(active && IsBgMask);
			}
		}

		private Vector2 GetCanvasSize()
		{
			Canvas canvas = GetComponentInParent<Canvas>();
			RectTransform rect = canvas != null ? canvas.GetComponent<RectTransform>() : null;
			if (rect == null)
			{
				return new Vector2(Screen.width, Screen.height);
			}
			return rect.sizeDelta;
		}
		#endregion
	}
}
