using UnityEngine;
using UniRx.Toolkit;

namespace UnityGame.Core.Effect
{
	public class EffectPool : ObjectPool<EffectBase>
	{
		private readonly Transform _ParenTransform;

		private readonly GameObject _Prefab;
		
		public EffectPool(Transform parenTransform, GameObject prefab) {
			_ParenTransform = parenTransform;
			_Prefab = prefab;
		}

		protected override EffectBase CreateInstance() {
			// Each new instance is put under the shared parent. The prefab must have an EffectBase
			// component, or null is returned.
			GameObject go = Object.Instantiate(_Prefab);
			go.transform.SetParent(_ParenTransform);
			return go.GetComponent<EffectBase>();
		}

	}
}
