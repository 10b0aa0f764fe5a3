/*
 * Full-screen page that slides in from the right and back out, with an alert button, a review
 * button and device info labels refreshed on each open. Button clicks are throttled by
 * Utility.ClickInterval. The alert passes this object's name and CallbackAlert, so the choice
 * comes back by object and method name.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Core;
using UnityGame.Core.UI;
using UnityGame.Utility;

namespace UnityGame.App.Sample
{
	public class SampleFill2 : UIBase
	{
		public override bool IsEnableBg => false;
		protected override float AnimSec => 0.1f;


		private void Start()
		{
			// ボタン1
			GameObject ObjButtonAlert = _UI.FindEx("ButtonAlert");
			if (ObjButtonAlert != null)
			{
				Button buttonAlert = ObjButtonAlert.GetButton();
				if (buttonAlert != null)
				{
					// ThrottleFirst lets the first click through and drops further clicks until
					// the interval has passed, so a double tap opens one alert.
					buttonAlert
					 .OnClickAsObservable()
					 .ThrottleFirst(TimeSpan.FromSeconds(Utility.Utility.ClickInterval))
					 .Subscribe(_ =>
					{
						// アラート表示
						Plugins.ShowAlert("test", "あああああああああ", "cancel", "decide", gameObject.name, nameof(CallbackAlert));
					});
				}
			}

			// ボタン2
			GameObject ObjButtonReview = _UI.FindEx("ButtonReview");
			if (ObjButtonReview != null)
			{
				Button buttonReview = ObjButtonReview.GetButton();
				if (buttonReview != null)
				{
					buttonReview
					 .OnClickAsObservable()
					 .ThrottleFirst(TimeSpan.FromSeconds(Utility.Utility.ClickInterval))
					 .Subscribe(_ =>
					{
						// iTunes起動
						Plugins.ShowReviewPage("YOUR_APP_STORE_ID");
					});
				}
			}

			// 開いた時
			OnOpen().Subscribe(_ =>
			{
				// デバイス情報切替
				_UI.FindEx("TextDpi").GetText().text = $"dpi:{Plugins.GetDensity()}";
				_UI.FindEx("TextScreen").GetText().text = $"native\nw:{ScreenUtility.GetNativeWidth()}\nh:{ScreenUtility.GetNativeHeight()}";
			});
		}

		private void Update()
		{
		}

		protected override void OpenAnim(UnityEngine.Events.UnityAction cb)
		{
			RectTransform rect = _UI.GetRectTransform();
			// Starts one canvas width off to the right, for example x 1080 on a 1080-wide canvas,
			// then tweens to 0 in AnimSec.
			rect.SetAnchoredPositionX(_CanvasSize.x);
			LeanTween.moveX(rect, 0.0f, AnimSec);
		}

		protected override void CloseAnim(UnityEngine.Events.UnityAction cb)
		{
			RectTransform rect = _UI.GetRectTransform();
			// cb runs only once the slide back off-screen has finished.
			LeanTween.moveX(rect, _CanvasSize.x, AnimSec).setOnComplete(() =>
			{
				cb.Invoke();
			});
		}

		private void CallbackAlert(string index)
		{
			// The index arrives as a string: "0" is logged as decide, "1" as cancel, and any other
			// value is ignored.
			switch (index)
			{
				case "0":
					Debug.Log("CallbackAlert decide");
					break;
				case "1":
					Debug.Log("CallbackAlert cancel");
					break;
			}
		}
	}
}
