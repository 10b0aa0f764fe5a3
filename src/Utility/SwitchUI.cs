/*
 * A toggle button. Each click, throttled by ClickInterval, inverts the stored bool through Set,
 * which swaps the sprite and publishes the value on the stream; the value starts as false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using UnityGame.App.Manager;

using UniRx;

namespace UnityGame.Utility
{
	//.つけはずしボタン.
	public class SwitchUI : MonoBehaviour
	{
		[SerializeField] private Button _Btn = null;
		[SerializeField] private Sprite _SpriteOn = null;
		[SerializeField] private Sprite _SpriteOff = null;

		#region RX

		/// <summary>
		/// (オブジェクト) バインド用のストリーム.
		/// </summary>
		private ReactiveProperty<bool> _Stream = new ReactiveProperty<bool>();

		#endregion

		void Start()
		{
			_Btn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(Utility.ClickInterval)).Subscribe(_ =>
			{
				Set(!_Stream.Value);

				//.効果音.
				SoundManager.Instance?.PlaySe(SoundManager.Se.Decide);
			});
		}

		public void Set(bool on)
		{
			_Btn.image.sprite = ( on ? _SpriteOn : _SpriteOff );
			// A ReactiveProperty does not notify subscribers again when it is set to the same
			// value, although the sprite is still reassigned.
			_Stream.Value = on;
		}

		public IObservable<bool> OnStream()
		{
			return _Stream;
		}
	}
}
