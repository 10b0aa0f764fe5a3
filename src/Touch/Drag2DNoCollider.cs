/*
 * Turns presses of the primary pointer button anywhere on the screen into streams of world
 * positions, with no collider needed. Update polls Input once a frame. A press emits touch down
 * and then drag start. Each later frame the button is still held emits drag. The release emits
 * drag end and then touch up. _IsDragging ties each release to a press this component saw.
 */
using System;
using UniRx;
using UnityEngine;

namespace UnityGame.Touch
{
    /// <summary>
    /// Pointer presses anywhere on the screen, as world positions (z 0): touch down and drag
    /// start on the press, drag on every frame it is held after that, drag end and touch up on
    /// the release.
    /// </summary>
    public class Drag2DNoCollider : MonoBehaviour,
        IObservableTouchDown, IObservableTouchUp,
        IObservableDragStart, IObservableDrag, IObservableDragEnd
    {
        private Subject<Vector3> _TouchDown = new Subject<Vector3>();
        private Subject<Vector3> _TouchUp = new Subject<Vector3>();
        private Subject<Vector3> _DragStart = new Subject<Vector3>();
        private Subject<Vector3> _Drag = new Subject<Vector3>();
        private Subject<Vector3> _DragEnd = new Subject<Vector3>();

        /// <summary>
        /// Set only by a press seen here, so a release whose press came before this object ran
        /// emits no drag end or touch up.
        /// </summary>
        private bool _IsDragging;

        private void Update()
        {
            // No drag is emitted on the press frame, so the first drag comes a frame after drag
            // start.
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pos = GetWorldPosition();
                _IsDragging = true;
                _TouchDown.OnNext(pos);
                _DragStart.OnNext(pos);
            }
            else if (_IsDragging && Input.GetMouseButton(0))
            {
                _Drag.OnNext(GetWorldPosition());
            }

            // This is a separate if, not an else, so a press and a release in the same frame still
            // give all four events in order: touch down, drag start, drag end, touch up.
            if (_IsDragging && Input.GetMouseButtonUp(0))
            {
                Vector3 pos = GetWorldPosition();
                _IsDragging = false;
                _DragEnd.OnNext(pos);
                _TouchUp.OnNext(pos);
            }
        }

        private static Vector3 GetWorldPosition()
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The z from ScreenToWorldPoint depends on the camera's depth, so it is flattened to 0
            // to keep every position on the 2D plane.
            pos.z = 0f;
            return pos;
        }

        public IObservable<Vector3> OnTouchDown() => _TouchDown;

        public IObservable<Vector3> OnTouchUp() => _TouchUp;

        public IObservable<Vector3> OnDragStart() => _DragStart;

        public IObservable<Vector3> OnDrag() => _Drag;

        public IObservable<Vector3> OnDragEnd() => _DragEnd;
    }
}
