using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace UnityGame.Core.UI
{
	/// <summary>
	/// Opens popups by name. Each name is the name of a prefab in _Popups, made once under the
	/// canvas and reused after that.
	/// </summary>
	public class PopupSystem : MonoBehaviour
	{
		[SerializeField] private Transform _Canvas = null;
		[SerializeField] private List<GameObject> _Popups = new List<GameObject>();

		private static PopupSystem _Instance;

		private readonly Dictionary<string, UIBase> _Instances = new Dictionary<string, UIBase>();

		public static PopupSystem Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = FindObjectOfType<PopupSystem>();
				}
				return _Instance == null ? null : _Instance;
			}
		}

		/// <summary>
		/// Hands param to the popup of that name and opens it; an open one is opened again with
		/// the new param. A popup made now opens on the next frame, once its Start has run.
		/// </summary>
		public void Show(string name, PopupParam param)
		{
			UIBase ui;
			if (_Instances.TryGetValue(name, out ui) && ui != null)
			{
				ui.transform.SetAsLastSibling();
				ui.Open(param);
				return;
			}

			GameObject prefab = _Popups.Find(x => x != null && x.name == name);
			if (prefab == null)
			{
				Debug.LogWarning($"PopupSystem: no popup named {name}");
				return;
			}

			GameObject go = Instantiate(prefab, _Canvas != null ? _Canvas : transform);
			go.name = name;
			ui = go.GetComponent<UIBase>();
			_Instances[name] = ui;
			Observable.NextFrame().Subscribe(_ => ui.Open(param)).AddTo(go);
		}
	}
}
