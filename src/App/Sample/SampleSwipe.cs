/*
 * Tweens a sprite to the screen edge in the swipe direction over half a second, using the swipe
 * observables of components on the same object.
 */
using UniRx;
using UnityEngine;
using UnityGame.Touch;

namespace UnityGame.App.Sample
{
	public class SampleSwipe : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			// 画面端取得
			Vector3 maxPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
			// Viewport corners (0,0) and (1,1) give the visible world bounds, taken once at Start.
			Vector3 minPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));

			// Half the sprite size keeps it fully on screen: with the top edge at y 5 and a half
			// height of 0.5, a swipe up stops the centre at 4.5.
			Vector3 size = GetComponent<SpriteRenderer>().bounds.size * 0.5f;

			// SwipeUp
			IObservableSwipeUp compSwipeUp = GetComponent<IObservableSwipeUp>();
			compSwipeUp?.OnSwipeUp().Subscribe(_ =>
			{
				// Stops a running tween first, so two quick swipes don't both move the object.
				LeanTween.cancel(gameObject);
				LeanTween.moveY(gameObject, maxPos.y - size.y, 0.5f);
			});

			// SwipeDown
			IObservableSwipeDown compSwipeDown = GetComponent<IObservableSwipeDown>();
			compSwipeDown?.OnSwipeDown().Subscribe(_ =>
			{
				LeanTween.cancel(gameObject);
				LeanTween.moveY(gameObject, minPos.y + size.y, 0.5f);
			});

			// SwipeRight
			IObservableSwipeRight compSwipeRight = GetComponent<IObservableSwipeRight>();
			compSwipeRight?.OnSwipeRight().Subscribe(_ =>
			{
				LeanTween.cancel(gameObject);
				LeanTween.moveX(gameObject, maxPos.x - size.x, 0.5f);
			});

			// SwipeLeft
			IObservableSwipeLeft compSwipeLeft = GetComponent<IObservableSwipeLeft>();
			compSwipeLeft?.OnSwipeLeft().Subscribe(_ =>
			{
				LeanTween.cancel(gameObject);
				LeanTween.moveX(gameObject, minPos.x + size.x, 0.5f);
			});
		}

		// Update is called once per frame
		private void Update()
		{
		}
	}
}
