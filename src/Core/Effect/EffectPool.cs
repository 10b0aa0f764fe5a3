/*
 * UniRx object pool of effects. When the pool must create an instance, it instantiates the prefab,
 * parents it under the given transform and returns its EffectBase component.
 */
using UnityEngine;
using UniRx.Toolkit;

namespace UnityGame.Core.Effect
{
	public class EffectPool : ObjectPool<EffectBase>
	{
		private readonly Transform _ParentTransform;

		private readonly GameObject _Prefab;
		
		public EffectPool(Transform parentTransform, GameObject prefab) {
			_ParentTransform = parentTransform;
			_Prefab = prefab;
		}

		protected override EffectBase CreateInstance() {
			GameObject go = Object.Instantiate(_Prefab);
			go.transform.SetParent(_ParentTransform);
			return go.GetComponent<EffectBase>();
		}

	}
}
