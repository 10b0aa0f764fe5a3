using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using LitJson;
using UniRx;
using UniRx.Toolkit;
using UniRx.Triggers;

namespace UnityGame.Utility
{
	public abstract class Pooler<T1, T2> : MonoBehaviour where T1 : Component
	{
		private Pool<T1> _Pool;
		//.スプライトプール.

		protected abstract GameObject GetPrefab();

		public delegate T2 SettingDelegate(T1 tgt);

		[SerializeField] private int _PoolNum = 10;

		private void Awake()
		{
			GameObject go = GetPrefab();
			_Pool = new Pool<T1>(transform, go);
			// Fills the pool with _PoolNum objects up front so early Rent calls do not
			// instantiate.
			_Pool.PreloadAsync(_PoolNum, _PoolNum).Subscribe();
			this.OnDestroyAsObservable().Subscribe(_ => 
			{
				// The pool is released together with this component.
				_Pool.Dispose();
				_Pool = null;
			});
		}

		/// <summary>
		/// 起動する.
		/// </summary>
		public T1 Activate(SettingDelegate act)
		{
			// Only a rented object carrying IPoolObject<T2> is set up and returned to the pool
			// when it finishes.
			T1 go = _Pool.Rent();

			IPoolObject<T2> com = go.GetComponent<IPoolObject<T2>>();
			if (com != null)
			{
				//.オブジェクト搭載スクリプト「IPoolObject」からストリームを飛ばす.
				com.OnFinishStream().Take(1).Subscribe(_ =>
				{
					//.親を変更しないと、別オブジェクトでPoolから出されたときに消される.
					go.transform.SetParent(transform);
					_Pool.Return(go);
				}
				).AddTo(this);

				//.設定.
				com.Activate(act(go));
			}

			return go;
		}
	}
}
