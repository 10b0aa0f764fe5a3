/*
 * Defines single-method interfaces for touch, click, long-tap, drag and swipe input, each
 * returning an observable stream. A class can implement any subset, exposing only the gestures it
 * raises.
 */
using UnityEngine;
using UniRx;
using System;

namespace UnityGame.Touch
{
    public interface IObservableTouchDown
    {
        IObservable<Vector3> OnTouchDown();
    }

    public interface IObservableDoubleTouchDown
    {
        IObservable<Vector3> OnDoubleTouchDown();
    }


    public interface IObservableTouchUp
    {
        IObservable<Vector3> OnTouchUp();
    }

    public interface IObservableDoubleTouchUp
    {

        IObservable<Vector3> OnDoubleTouchUp();
    }





    public interface IObservableDoubleClickDown
    {

        IObservable<Vector3> OnDoubleClickDown();
    }


    public interface IObservableDoubleClickUp
    {

        IObservable<Vector3> OnDoubleClickUp();
    }




    public interface IObservableLongTap
    {

        IObservable<Vector3> OnLongTap();
    }




    /// <summary>
    /// Drag is split into start, move and end streams, each its own interface, so an implementer
    /// can offer only the phases it produces.
    /// </summary>
    public interface IObservableDragStart
    {

        IObservable<Vector3> OnDragStart();
    }

    public interface IObservableDrag
    {

        IObservable<Vector3> OnDrag();
    }

    public interface IObservableDragEnd
    {

        IObservable<Vector3> OnDragEnd();
    }


    /// <summary>
    /// Swipe streams carry UniRx Unit, a valueless signal, because the direction is fixed by which
    /// interface emits it.
    /// </summary>
    public interface IObservableSwipeLeft
    {

        IObservable<Unit> OnSwipeLeft();
    }


    public interface IObservableSwipeRight
    {

        IObservable<Unit> OnSwipeRight();
    }


    public interface IObservableSwipeUp
    {

        IObservable<Unit> OnSwipeUp();
    }


    public interface IObservableSwipeDown
    {

        IObservable<Unit> OnSwipeDown();
    }
}
