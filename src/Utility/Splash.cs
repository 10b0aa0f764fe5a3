/*
 * Keeps a splash overlay until the active scene's build index changes from the one recorded in
 * Awake. It then fades the splash alpha to zero over _FadeSec and destroys its own GameObject.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

using UniRx;
using UniRx.Triggers;

namespace UnityGame.Utility
{
	public class Splash : MonoBehaviour
	{
		[SerializeField] private RectTransform _Splash = null;
		private int _BuildIndex = 0;

		[SerializeField] private float _FadeSec = 0.5f;

		void Awake()
		{
			_BuildIndex = SceneManager.GetActiveScene().buildIndex;
		}

		void Start()
		{

		}

		void Update()
		{
			if (_BuildIndex != SceneManager.GetActiveScene().buildIndex)
			{
				// The index is updated at once, so the fade starts a single time even though
				// Update keeps running during the tween.
				_BuildIndex = SceneManager.GetActiveScene().buildIndex;
				LeanTween.alpha(_Splash, 0f, _FadeSec).setOnComplete(() =>
					{
						Destroy(gameObject);
					}
				);
			}
		}
	}
}
