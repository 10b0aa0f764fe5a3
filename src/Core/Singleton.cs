using UnityEngine;

namespace UnityGame.Core
{
	/// <summary>
	/// The live T of the scenes (a subclass counts); when none is live and T can be made, one is
	/// made on a new object kept across scene loads.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _Instance;

		public static T Instance
		{
			get
			{
				// A destroyed instance compares equal to null, so it is looked up again.
				if (_Instance == null)
				{
					_Instance = FindObjectOfType<T>();
				}

				if (_Instance == null && !typeof(T).IsAbstract)
				{
					// The object is made inactive so that T's Awake, which may ask for Instance,
					// runs only once Instance is set.
					GameObject go = new GameObject(typeof(T).Name);
					go.SetActive(false);
					_Instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
					go.SetActive(true);
				}

				return _Instance;
			}
		}
	}
}
