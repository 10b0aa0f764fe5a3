/*
 * Countdown component. Set either adds a Timer to a new empty GameObject, which is destroyed after
 * firing, or adds it to a given object, where only the component is removed. Update subtracts
 * frame time and, once the remaining time reaches zero, calls the callback.
 */
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.SceneManagement;

namespace UnityGame.Utility
{
	/// <summary>
	/// 【使い方】
	/// Timer.Set(30f, () => {
	/// 	SceneManager.LoadScene("1_SceneOutGameStart");
	/// });
	/// </summary>
	public class Timer : MonoBehaviour
	{
		float _Timer = 0f;
		UnityAction _Callback = null;
		bool _IsDestroyGo = false;

		void Start()
		{

		}

		void Update()
		{
			_Timer -= Time.deltaTime;

			// With sec at 0 or below, the timer fires on the first Update.
			if (_Timer <= 0f)
			{
				// The callback runs before the destruction and must not be null.
				_Callback();
				if(_IsDestroyGo == true) {
					Destroy(gameObject);
				}
				else
				{
					Destroy(this);
				}
			}
		}

		public void Call(float sec, UnityAction cb, bool isDestroyGo)
		{
			_Timer = sec;
			_Callback = cb;
			_IsDestroyGo = isDestroyGo;
		}

		public static void Set(float sec, UnityAction cb)
		{
			new GameObject().AddComponent<Timer>().Call(sec, cb, true);
		}

		public static void Set(GameObject go, float sec, UnityAction cb)
		{
			go.AddComponent<Timer>().Call(sec, cb, false);
		}
	}
}
