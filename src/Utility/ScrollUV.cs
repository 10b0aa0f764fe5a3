/*
 * Scrolls the main texture of the MeshRenderer's material every frame by speed times frame time,
 * wrapping each offset component into the range 0 to 1.
 */
using UnityEngine;

using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace UnityGame.Utility
{
	/// <summary>
	/// UVアニメーション.
	/// </summary>
	public class ScrollUV : MonoBehaviour
	{
		const string MaterialName = "_MainTex";

		[SerializeField] private Vector2 _Speed = Vector2.zero;
		//.スクロール速度.

		void Start()
		{
			Material mat = GetComponent<MeshRenderer>().material;

			this.UpdateAsObservable().Subscribe(_ =>
			{
				Vector2 uv = mat.GetTextureOffset(MaterialName);

				// Wraps the value so the offset stays bounded; for example, 0.95 + 0.1 becomes
				// 0.05.
				uv.x = Mathf.Repeat(uv.x + ( Time.deltaTime * _Speed.x ), 1.0f);
				uv.y = Mathf.Repeat(uv.y + ( Time.deltaTime * _Speed.y ), 1.0f);

				mat.SetTextureOffset(MaterialName, uv);
			});
		}
	}
}
