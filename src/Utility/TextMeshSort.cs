/*
 * Applies the configured sorting layer name and order in layer to the MeshRenderer once in Start,
 * in edit mode as well, so that this object sorts against other renderers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.Utility
{
    /// <summary>
    /// TextMesh is Z-Sort.
    /// </summary>
    [ExecuteInEditMode()]
	public class TextMeshSort : MonoBehaviour
	{
		[SerializeField] private int _OrderInLayer = 0;
        //.オーダーインレイヤー.

        [SerializeField] private string _SortingLayer = "Default";
        //.ソーティングレイヤー.

		void Start()
		{
            //.取得.
            MeshRenderer com = GetComponent<MeshRenderer>();

            //.設定.
            com.sortingLayerName = _SortingLayer;
			com.sortingOrder = _OrderInLayer;
		}
	}
}
