/*
 * Draws a full-screen tinted overlay with IMGUI and animates its alpha over a set time to fade the
 * screen in or out. The Black and White In and Out methods set the state, the duration and one
 * callback. Update advances the alpha each frame; once the time is reached it clears the fading
 * flag and invokes the callback. IsTransition is true after Awake and after a fade-in ends, and
 * becomes false when a fade-out starts.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Core
{
	/// <summary>
	/// フェード管理クラス
	/// </summary>
	public class FadeManager : Singleton<FadeManager>
	{
		Texture2D _Texture;
		float _FadeAlpha;
		bool _IsFading;

		public bool IsTransition { get; set; }

		public bool IsFading
		{
			get
			{
				return _IsFading;
			}
		}
		// フェードのステート状態
		Fade _FadeState = Fade.None;
		// フェードに掛かる時間(秒)
		float _FadeSecMax;
		float _FadeSec;
		UnityAction _CallbackFinished;
		
		#region Awake, OnGUI, Update, etc...
		/// <summary>
		/// Awake
		/// </summary>
		public void Awake()
		{
			if (FadeManager.Instance != this)
			{
				Destroy(gameObject);
				return;
			}
		
			DontDestroyOnLoad(gameObject);
		
			_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			_Texture.SetPixel(0, 0, Color.white);
			_Texture.Apply();
			IsTransition = true;
		}
		/// <summary>
		/// OnGUI
		/// </summary>
		public void OnGUI()
		{
			if (_FadeState == Fade.None)
				return;
			
			// _Color makes the overlay black (0) or white (1); alpha 1 covers the screen fully.
			GUI.color = new Color(_Color, _Color, _Color, _FadeAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _Texture);
		}

		/// <summary>
		/// Update
		/// </summary>
		public void Update()
		{
			switch (_FadeState)
			{
			case Fade.FadeIn:
				_FadeSec += Time.deltaTime;
				// With a 0.5 s fade and 0.25 s elapsed, alpha is Lerp(1, 0, 0.5) = 0.5. Mathf.Lerp
				// clamps t, so any overshoot stays at 0.
				_FadeAlpha = Mathf.Lerp(1, 0, _FadeSec / _FadeSecMax);
				break;
			case Fade.FadeOut:
				_FadeSec += Time.deltaTime;
				_FadeAlpha = Mathf.Lerp(0, 1, _FadeSec / _FadeSecMax);
				break;
			}

			// This stays true on every frame after a fade ends, but the callback has already been
			// cleared, so it runs only once.
			if (_FadeSec >= _FadeSecMax)
			{
				_IsFading = false;
				
				if (_FadeState == Fade.FadeIn)
					IsTransition = true;
				
				if (_CallbackFinished != null)
				{
					_CallbackFinished.Invoke();
					// A callback that starts another fade has already stored that fade's callback,
					// so that callback is kept rather than cleared.
					if (!_IsFading)
						_CallbackFinished = null;
				}
			}
		}

		#endregion Awake, OnGUI, Update, etc...

		#region Functions
		
		public void BlackIn(float sec, UnityAction func = null) {
			_Color = 0f;
			// If already faded in and finished, the callback runs at once and the overlay is left
			// as it is.
			if (_FadeState == Fade.FadeIn && !_IsFading) {
				func?.Invoke();
				return;
			}

			_FadeState = Fade.FadeIn;
			_FadeSec = 0f;
			_FadeSecMax = sec;
			_CallbackFinished = func;
			_IsFading = true;
		}

		public void BlackOut(float sec, UnityAction func = null) {
			_Color = 0f;
			if (_FadeState == Fade.FadeOut && !_IsFading) {
				func?.Invoke();
				return;
			}

			_FadeState = Fade.FadeOut;
			_FadeSec = 0f;
			_FadeSecMax = sec;
			_CallbackFinished = func;
			_IsFading = true;
			IsTransition = false;
		}
		
		public void WhiteIn(float sec, UnityAction func = null) {
			BlackIn(sec, func);
			// _Color is set after BlackIn because BlackIn resets it to 0.
			_Color = 1;
		}

		public void WhiteOut(float sec, UnityAction func = null) {
			BlackOut(sec, func);
			_Color = 1f;
		}
		#endregion
		
		#region Private Member

		private enum Fade
		{
			None,
			FadeIn,
			FadeOut,
			Max,
		};

		private float _Color;

		#endregion
	}
}
