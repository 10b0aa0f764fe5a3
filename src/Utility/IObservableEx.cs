/*
 * Generic and Unit-typed contracts that each expose an event stream through OnStream.
 */
using UniRx;
using System;

namespace UnityGame.Utility
{

    public interface IObservableEx<T>
    {
        IObservable<T> OnStream();
    }

    interface IObservableDefault
    {
        IObservable<Unit> OnStream();
    }

}
