/*
 * Makes a sprite draggable using whatever touch and drag observables the components on the same
 * object provide. Drag start records the grab offset. Each drag moves the object, puts it on the
 * Ignore Raycast layer and raises its sorting order by one. Drag end puts the layer and order back
 * on the next frame, and touch down and up only log.
 */
using UniRx;
using UnityEngine;
using UnityGame.Core;
using UnityGame.Touch;

namespace UnityGame.App.Sample
{
	public class SampleDrag : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			// レンダラ
			SpriteRenderer render = gameObject.GetSpriteRenderer();

			// 親のレイヤー
			int layerDef = gameObject.layer;

			// 親のレイヤー(DragCancel)
			int layerIgnore = LayerMask.NameToLayer("Ignore Raycast");

			// 親のorder
			int sorting = render.sortingOrder;

			// オフセット
			Vector3 offset = Vector3.zero;

			// DragStart
			IObservableDragStart compDragStart = GetComponent<IObservableDragStart>();
			compDragStart?.OnDragStart().Subscribe(pos =>
			{
				// Keeps the grab point under the finger: with the object at (1,1), grabbing at
				// (2,1) stores (1,0), so dragging to (5,3) places the object at (4,3).
				offset = pos - transform.position;
			});

			// Drag
			IObservableDrag compDrag = GetComponent<IObservableDrag>();
			compDrag?.OnDrag().Subscribe(pos =>
			{
				transform.position = pos - offset;
				gameObject.layer = layerIgnore;
				render.sortingOrder = sorting + 1;
			});

			// DragEnd
			IObservableDragEnd compDragEnd = GetComponent<IObservableDragEnd>();
			compDragEnd?.OnDragEnd().Subscribe(pos =>
			{
				// 1フレ後に戻す
				Debug.Log($"OnDragEnd {gameObject.name}");
				Observable.NextFrame().Subscribe(_ =>
				{
					gameObject.layer = layerDef;
					render.sortingOrder = sorting;
				});
			});

			// TouchDown
			IObservableTouchDown compTouchDown = GetComponent<IObservableTouchDown>();
			compTouchDown?.OnTouchDown().Subscribe(pos =>
			{
				Debug.Log($"OnTouchDown {gameObject.name}");
			});

			// TouchUp
			IObservableTouchUp compTouchUp = GetComponent<IObservableTouchUp>();
			compTouchUp?.OnTouchUp().Subscribe(pos =>
			{
				Debug.Log($"OnTouchUp {gameObject.name}");
			});
		}

		// Update is called once per frame
		private void Update()
		{
		}
	}
}
