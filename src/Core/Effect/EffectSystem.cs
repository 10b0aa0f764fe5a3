using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Core.Effect
{
	/// <summary>
	/// Effect prefabs by type (the index in _Prefabs), each served from a pool of its own. The
	/// object is kept across scene loads.
	/// </summary>
	public abstract class EffectSystem : Singleton<EffectSystem>
	{
		[SerializeField] private GameObject[] _Prefabs = new GameObject[0];

		private readonly Dictionary<int, EffectPool> _Pools = new Dictionary<int, EffectPool>();

		protected virtual void Awake()
		{
			if (Instance != this)
			{
				Destroy(gameObject);
				return;
			}

			DontDestroyOnLoad(gameObject);
		}

		protected virtual void OnDestroy()
		{
			foreach (EffectPool pool in _Pools.Values)
			{
				pool.Dispose();
			}
			_Pools.Clear();
		}

		/// <summary>
		/// Rents an effect of type, places it at wpos with rot under parent (this object when null)
		/// and shows it; when it reports OnFinished it goes back to the pool.
		/// </summary>
		public void Activate(int type, Vector3 wpos, Quaternion rot, Transform parent)
		{
			if (type < 0 || type >= _Prefabs.Length || _Prefabs[type] == null)
			{
				return;
			}

			EffectPool pool;
			if (!_Pools.TryGetValue(type, out pool))
			{
				pool = new EffectPool(transform, _Prefabs[type]);
				_Pools.Add(type, pool);
			}

			EffectBase effect = pool.Rent();
			if (effect == null)
			{
				return;
			}

			effect.transform.SetParent(parent != null ? parent : transform);
			effect.transform.position = wpos;
			effect.transform.rotation = rot;
			// Activation plays its particles again.
			effect.gameObject.SetActive(true);

			effect.OnFinished = () =>
			{
				effect.OnFinished = null;
				// Back under this object, so a parent that goes away does not take it along.
				effect.transform.SetParent(transform);
				pool.Return(effect);
			};
		}
	}
}
