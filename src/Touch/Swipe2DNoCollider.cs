using System;
using UniRx;
using UnityEngine;

namespace UnityGame.Touch
{
    /// <summary>
    /// A press, move and release anywhere on the screen is a swipe when its travel is at least
    /// _Threshold of the screen width and mostly along one axis.
    /// </summary>
    public class Swipe2DNoCollider : MonoBehaviour,
        IObservableSwipeUp, IObservableSwipeDown, IObservableSwipeLeft, IObservableSwipeRight
    {
        [SerializeField] private float _Threshold = 0.1f;

        /// <summary>
        /// The main axis must be at least this many times the other one.
        /// </summary>
        [SerializeField] private float _AxisRatio = 2f;

        private Subject<Unit> _SwipeUp = new Subject<Unit>();
        private Subject<Unit> _SwipeDown = new Subject<Unit>();
        private Subject<Unit> _SwipeLeft = new Subject<Unit>();
        private Subject<Unit> _SwipeRight = new Subject<Unit>();

        private bool _IsPressed;
        private Vector3 _StartPos;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _IsPressed = true;
                _StartPos = Input.mousePosition;
            }

            if (_IsPressed && Input.GetMouseButtonUp(0))
            {
                _IsPressed = false;
                Swipe(Input.mousePosition - _StartPos);
            }
        }

        private void Swipe(Vector3 move)
        {
            float x = Mathf.Abs(move.x);
            float y = Mathf.Abs(move.y);
            if (Mathf.Max(x, y) < Screen.width * _Threshold)
            {
                return;
            }

            if (x >= y * _AxisRatio)
            {
                (move.x > 0f ? _SwipeRight : _SwipeLeft).OnNext(Unit.Default);
            }
            else if (y >= x * _AxisRatio)
            {
                (move.y > 0f ? _SwipeUp : _SwipeDown).OnNext(Unit.Default);
            }
        }

        public IObservable<Unit> OnSwipeUp() => _SwipeUp;

        public IObservable<Unit> OnSwipeDown() => _SwipeDown;

        public IObservable<Unit> OnSwipeLeft() => _SwipeLeft;

        public IObservable<Unit> OnSwipeRight() => _SwipeRight;
    }
}
