/*
 * Keeps a Text's RectTransform at the text's preferred size. On the first frame, and whenever the
 * text changes, LateUpdate resizes the rect. When width limiting is on, Update resets the font to
 * its starting size each time the text changes, then shrinks it until the text fits. It also sets
 * isUpdate, so the LateUpdate that follows resizes the rect for the new font size.
 */
using UnityEngine;

using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

using UnityGame.Core;

namespace UnityGame.Utility
{
	public class TextAdjuster : MonoBehaviour
	{
		[SerializeField] private bool _IsLimitWidth = false;
		//.横幅制限判定.

		[SerializeField] private float _LimitWidth = 0f;
		//.横幅制限.

		void Start()
		{
			RectTransform rect = gameObject.GetRectTransform();
			Text text = gameObject.GetText();

			//.初期フォントサイズ.
			int fontSize = text.fontSize;

			//.テキスト比較用.
			string tmpText = string.Empty;
			// Separate from tmpText, so each stream tracks the last text it handled.
			string tmpText1 = string.Empty;

			//.更新判定.
			bool isUpdate = true;

			//.（常時更新判定）テキストの変更があればサイズ調整.
			gameObject.LateUpdateAsObservable()
				.Where(_ => isUpdate || !tmpText1.Equals(text.text))
				.Subscribe(_ =>
				{
					isUpdate = false;
					tmpText1 = text.text;

					Vector2 size = rect.sizeDelta;
					size.x = text.preferredWidth;
					size.y = text.preferredHeight;
					rect.sizeDelta = size;
				});

			//.（毎フレーム更新判定）横に並べる場合、設定された画面横幅を超えていたら、フォントサイズを更新する.
			//.制限する（更新する）場合にのみ更新判定を行うようにする.
			gameObject.UpdateAsObservable()
				.Where(_ => _IsLimitWidth)
				.Where(x => !tmpText.Equals(text.text))
				.Subscribe(_ =>
				{
					// Forces a resize in LateUpdate, because the font size may change even though
					// the text itself already matches tmpText1.
					isUpdate = true;
					tmpText = text.text;

					//.フォントサイズをもとに戻す.
					text.fontSize = fontSize;

					//.フォントサイズを下げて、設定された横幅以下になるまで繰り返す.
					for (int id = text.fontSize - 1; ( id >= 0 && text.preferredWidth >= _LimitWidth ); id--)
					{
						text.fontSize = id;
					}
				});
		}
	}
}
