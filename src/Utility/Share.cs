/*
 * Share actions built on ShareBase. Start connects the attached Button, if there is one, so that
 * it posts the localized Share text, with clicks throttled by ClickInterval. The public handlers
 * post fixed texts, first building an image or a screenshot where needed. Other handlers save a
 * picture, or pass text and the base's _SharePath to Plugins.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using UniRx;
using UniRx.Triggers;

using UnityGame.Core;

namespace UnityGame.Utility
{
	public class Share : ShareBase
	{
		const string TextCommon = "" +
			" #シェアダミー\n" +
			"【DL】http://～";

		const string Text1 =
			"テキストのみ #シェアダミー\n" +
			"【DL】http://～";

		const string Text2 =
			"画像 #シェアダミー\n" +
			"【DL】http://～";

		const string Text3 =
			"SS #シェアダミー\n" +
			"【DL】http://～";

		const string TextId = "Share";

		[SerializeField] private Sprite _SpriteShare = null;
		[SerializeField] private Image _ImageSS = null;

		protected override void Start()
		{
			base.Start();
			Button btn = GetComponent<Button>();
			if (btn == null)
			{
				return;
			}

			// ThrottleFirst keeps the first click and drops any that follow within ClickInterval
			// seconds.
			btn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(Utility.ClickInterval)).Subscribe(_ =>
			{
				string str = TextData.Get(TextId);
				// Posts the localized text with the same false flag that the text-only handler
				// uses.
				Twitter(str, false, () => {});
            });
        }

        public void OnTwitterTextOnly()
		{
			//.Twitter.
			Twitter(Text1, false, () =>
			{
				Debug.Log("Completed OnTextOnly");
			});
		}

		public void OnTwitterTextAndImage()
		{
			//.最初に画像を作成する.
			//.画像を作成後、ツイートする.
			CreateShareImage(_SpriteShare, () =>
			{
				//.Twitter.
				Twitter(Text2, true, () =>
					{
						Debug.Log("Completed OnTextAndImage");
					}
				);
			});
		}

		public void OnTwitterTextAndSS()
		{
			//.最初に画像を作成する.
			//.画像を作成後、ツイートする.
			CreateScreenShot((ss) =>
			{
				//.Twitter.
				Twitter(Text3, true, () =>
					{
						Debug.Log("Completed OnTextAndSS");
					}
				);
				// Runs after Twitter returns, showing the screenshot sprite passed in by
				// CreateScreenShot.
				_ImageSS.sprite = ss;
			});
		}

		public void OnSavePicture()
		{
			//.Print.
			SavePicture(() =>
			{
				Debug.Log("Completed OnSavePicture");
			});
		}

		public void OnShareText()
		{
			Plugins.ShareText(Text1);
		}

		public void OnShareTextAndImage()
		{
			// Sends Text3 together with the path held in ShareBase's _SharePath.
			Plugins.ShareTextAndImage(Text3, _SharePath);
		}
	}
}
