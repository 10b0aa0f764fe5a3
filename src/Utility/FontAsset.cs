using UnityEngine;

namespace UnityGame.Utility
{
	/// <summary>
	/// Holds a language's font on a prefab under Resources.
	/// </summary>
	public class FontAsset : MonoBehaviour
	{
		[SerializeField] private Font _Data = null;

		public Font Data => _Data;
	}
}
