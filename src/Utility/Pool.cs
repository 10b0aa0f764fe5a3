/*
 * Object pool whose new items are made by instantiating the prefab, parenting it under the given
 * Transform and handing the pool its T component.
 */
using UniRx;
using UniRx.Toolkit;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityGame.Utility
{
	public class Pool<T> : ObjectPool<T> where T : Component
	{
		private readonly GameObject _Prefab;
		//.プレハブ.

		private readonly Transform _ParentTransform;
		//.親Transform.

		public Pool( Transform parentTransform, GameObject prefab )
		{
			_ParentTransform = parentTransform;
			_Prefab = prefab;
		}

		protected override T CreateInstance()
		{
			GameObject go = Object.Instantiate(_Prefab);
			go.transform.SetParent(_ParentTransform);

			// If the prefab has no T component, the pool receives null here.
			return go.GetComponent<T>();
		}
	}
}
