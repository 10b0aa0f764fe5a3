/*
 * Sizes a RawImage's uvRect so that the texture is shown at its pixel size across the rect, then
 * scrolls the rect each frame by speed times frame time, wrapping x and y into the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using UniRx.Triggers;

using UnityGame.Core;

namespace UnityGame.Utility
{
	/// <summary>
	/// UVアニメーション.
	/// </summary>
	public class ScrollUVCanvas : MonoBehaviour
	{
		[SerializeField] private Vector2 _Speed = Vector2.zero;
		//.スクロール速度.

		void Start()
		{
			RectTransform rt = gameObject.GetRectTransform();
			RawImage ri = GetComponent<RawImage>();
			Rect rect = ri.uvRect;
			// For example, a rect 512 wide with a 256-wide texture gives a UV width of 2, covering
			// two texture widths; this is computed only once in Start, so later resizing is not
			// reflected.
			rect.width = rt.rect.width / ri.texture.width;
			rect.height = rt.rect.height / ri.texture.height;

			this.UpdateAsObservable().Subscribe(_ =>
			{
				rect.x = Mathf.Repeat(rect.x + ( Time.deltaTime * _Speed.x ), 1.0f);
				rect.y = Mathf.Repeat(rect.y + ( Time.deltaTime * _Speed.y ), 1.0f);

				ri.uvRect = rect;
			});
		}
	}
}
