/*
 * Asks the player for a review one frame after start, hiding the rectangle ad while the popups
 * run. Yes leads to a second yes/no popup whose Yes opens the store review page, and No leads to a
 * single-button popup. Every final button shows the ad again.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Ad;
using UnityGame.Core.UI;
using UnityGame.App.Manager;
using UnityGame.Utility;

namespace UnityGame.App.Presenter
{
	public class Review : ActionBase
	{
		void Start()
		{
			Observable.Return(Unit.Default).DelayFrame(1).Subscribe(_ => 
			{
				ShowReview();
			});
		}

		void ShowReview()
		{
			UnityAction<bool> rectanglePopup = (bool isShow) => 
			{
				if (isShow)
				{
					AdRectangle.Show();
				}
				else
				{
					AdRectangle.Hide();
				}
			};

			var param = MessagePopup.GetParamTwo(TextData.Get("Review1"), "Common_No", "Common_Yes");
			param.Callback0 = () =>
			{
				// Set inside the callback, before MessagePopup reads the flag, so the first popup
				// stays open; the follow-up popup is shown next frame with fresh params.
				param.IsContinue = true;
				NextFrameAction(() =>
				{
					param = MessagePopup.GetParamOne(TextData.Get("Review3"));
					param.Callback0 = () =>
					{
						rectanglePopup(true);
					};
			
					UIManager.Instance.Show(nameof(MessagePopup), new PopupParam().SetParam(param));
				});
			};
			param.Callback1 = () =>
			{
				param.IsContinue = true;
				NextFrameAction(() =>
				{
					param = MessagePopup.GetParamTwo(TextData.Get("Review2"), "Review2_No", "Review2_Yes");
					param.Callback0 = () => 
					{
						rectanglePopup(true);
					};
					param.Callback1 = () => 
					{
						Plugins.ShowReviewPage("YOUR_APP_STORE_ID");
						rectanglePopup(true);
					};
					UIManager.Instance.Show(nameof(MessagePopup), new PopupParam().SetParam(param));
				});
			};

			UIManager.Instance.Show(nameof(MessagePopup), new PopupParam().SetParam(param));
			rectanglePopup?.Invoke(false);
		}
	}
}
