/*
 * Full-screen page without a background that drops from one canvas height above into place in 0.2
 * s. On close it slides back up and calls the close callback when the tween ends.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Core.UI;

namespace UnityGame.App.Sample
{
	public class SampleFill3 : UIBase
	{
		public override bool IsEnableBg => false;
		protected override float AnimSec => 0.2f;


		private void Start()
		{
		}

		private void Update()
		{
		}

		protected override void OpenAnim(UnityEngine.Events.UnityAction cb)
		{
			RectTransform rect = _UI.GetRectTransform();
			rect.SetAnchoredPositionY(_CanvasSize.y);
			LeanTween.moveY(rect, 0.0f, AnimSec);
		}

		protected override void CloseAnim(UnityEngine.Events.UnityAction cb)
		{
			RectTransform rect = _UI.GetRectTransform();
			LeanTween.moveY(rect, _CanvasSize.y, AnimSec).setOnComplete(() =>
			{
				cb.Invoke();
			});
		}
	}
}
