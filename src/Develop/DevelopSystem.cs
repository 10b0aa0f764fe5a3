/*
 * Keeps a fixed table of debug settings, each an integer in a ReactiveProperty that can be read,
 * set or observed by ContentId. Tapping the FPS text pauses scaled time and shows an OnGUI panel
 * listing each setting, and tapping a name advances its value. While the Fps setting is on, frames
 * are counted and the average rate is shown every Interval seconds of real time.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityGame.Core;

namespace UnityGame.Develop
{
	public class DevelopSystem : Singleton<DevelopSystem>
	{
		/// <summary>
		/// The values index _DebugSetting, so their order must match the array. Max has no entry,
		/// so passing it to the accessors below throws IndexOutOfRangeException.
		/// </summary>
		public enum ContentId
		{
			Fps,
			ShowDebugInfo,
			Ads,
			Max
		}

		class DebugSetting
		{
			public delegate string DelegateText(int value);
			public string				   	 Name		{ get; set; }
			public DelegateText				 GetText	{ get; set;}
			public ReactiveProperty<int> 	 ValueStream	{ get; }
			public int						 MaxValue { get; set; } = 2;

			// Constructor.
			public DebugSetting(int initialValue = 0)
			{
				// By default the text is OFF for 0 and ON otherwise, and with MaxValue 2 the
				// setting acts as a toggle.
				GetText     = (value) => value == 0 ? "OFF" : "ON" ; 
				ValueStream = new ReactiveProperty<int>(initialValue);
			}
		}

		/// <summary>
		/// The table is static, so values and subscribers are shared across instances. The order
		/// follows ContentId: Fps and Ads start at 1 and ShowDebugInfo at 0.
		/// </summary>
		private static readonly DebugSetting[] _DebugSetting = {
			new DebugSetting(1) { Name = "FPS表示"         },
			new DebugSetting(0) { Name = "デバッグ表示" },
			new DebugSetting(1) { Name = "広告表示"      }
		};

        private void SetSetting()
        {

        }

        // setter.
        public IObservable<int> OnValueObservable(ContentId id)
		{
			// A ReactiveProperty sends its current value to a new subscriber at once, then each
			// change.
			return _DebugSetting[(int)id].ValueStream;
		}
		public void DisposeValueStream(ContentId id)
		{
			// Disposing completes the stream for its current subscribers.
			_DebugSetting[(int)id].ValueStream.Dispose();
		}
		public void SetValue(ContentId id, int value)
		{
			// There is no range check, so a value outside 0..MaxValue-1 is kept. The modulo in
			// OnGUI maps it back on the next tap, e.g. 5 with MaxValue 2 becomes 0.
			_DebugSetting[(int)id].ValueStream.Value = value;
		}
		public bool IsOn(ContentId id)
		{
			// Any nonzero value counts as on.
			return _DebugSetting[(int)id].ValueStream.Value != 0;
		}
		public int GetValue(ContentId id)
		{
			return _DebugSetting[(int)id].ValueStream.Value;
		}

        // Awake.
        void Awake()
        {
            Destroy(gameObject);
        }

		// Use this for initialization.
		void Start ()
		{
			_OldTime = Time.realtimeSinceStartup;
			_Canvas = GetComponentInChildren<Canvas>();
            
			SetSetting();

			// デバッグ設定画面の切り替え.
			_TextFps.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
			{
				if(_UI.activeSelf == false)
				{
					// Scaled time freezes while the panel is open. The FPS count uses
					// realtimeSinceStartup, so it keeps updating.
					Time.timeScale = 0;
					_UI.SetActive(true);
				}
				else
				{
					Time.timeScale = 1;
					_UI.SetActive(false);
				}
			});

			// FPS計算.
			this.UpdateAsObservable()
				.Where(_ => IsOn(ContentId.Fps))
				.Subscribe(_ => 
				{
					// Example: 31 frames over 0.52 s give 31 / 0.52 = 59.62 FPS.
					++_Frame;
					float fNowTime = Time.realtimeSinceStartup - _OldTime;
					if (fNowTime >= Interval)
					{
						_FrameRate   = _Frame / fNowTime;
						_TextFps.text = string.Format("FPS:{0:f2}", _FrameRate);
						_OldTime	  = Time.realtimeSinceStartup;
						_Frame		= 0;
					}
				});

			// 非表示のとき消す.
			this.UpdateAsObservable()
				.Where(_ => IsOn(ContentId.Fps) == false)
				.Where(_ => _TextFps.text.Length > 0)
				.Subscribe(_ => 
				{
					// Clears the text once after Fps is turned off. The Length check keeps it from
					// being rewritten every frame.
					_TextFps.text = string.Empty;
				});

			// CameraをアタッチするCanvasに設定.
			this.UpdateAsObservable()
				.Where(_ => _Canvas.worldCamera == null)
				.Subscribe(_ => 
				{
					// Tried again every frame while worldCamera is null, e.g. until a main camera
					// exists.
					_Canvas.worldCamera = Camera.main;
				});
		}

		public void OnGUI()
        {
            // The panel is drawn only while _UI is active, which is the same flag the FPS-text tap
            // toggles.
            if(_UI.activeSelf == false)
            {
                return;
            }

            // Lays the panel out in a 640x1136 reference space scaled to the screen; the end
            // of OnGUI resets the matrix so other OnGUI code is unaffected.
            GUIUtility.ScaleAroundPivot( new Vector2(Screen.width/640f,Screen.height/1136f), Vector2.zero );

			GUIStyleState styleState = new GUIStyleState();
			GUIStyle style = new GUIStyle();
			styleState.textColor = Color.white;
			style.fontSize = 30;

			style.normal = styleState;

			Vector2 pos = new Vector2( 60.0f, 150.0f );
			Vector2 size = new Vector2( 500.0f, 40.0f ); 

			foreach (var debug in _DebugSetting)
			{
				// An entry with no name leaves a blank row.
				if(string.IsNullOrEmpty(debug.Name))
				{
					pos.y += size.y;
					continue;
				}

				// The value text sits 300 units right of the name button, in the same row.
				string text = debug.GetText(debug.ValueStream.Value);
				GUI.Label(new Rect(new Vector2(pos.x + 300, pos.y), size), text, style);

				if( GUI.Button( new Rect( pos, size ), debug.Name , style ) )
				{
					// 0 -> 1 -> ・・・ -> MaxValue - 1 -> 0
					debug.ValueStream.Value = (debug.ValueStream.Value + 1) % debug.MaxValue;
				}
				pos.y += size.y;	
			}

			GUI.matrix = Matrix4x4.identity;

        }

		// Properties.
		[SerializeField]
		private	GameObject	_UI;
		[SerializeField]
		private Text		_TextFps;

		private	const		float	Interval		= 0.5f; // It is printed more than once a second per 0.5 seconds, and it is possible to calculate the average.
		private	float		_OldTime			= 0;
		private	int			_Frame				= 0;
		private	float		_FrameRate			= 0;
		private	Canvas		_Canvas				= null;
	}
}
