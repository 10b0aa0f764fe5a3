/*
 * Contract pairing an Activate call that takes a parameter with a Unit stream from OnFinishStream.
 */
using System;
using UniRx;

namespace UnityGame.Utility
{

    public interface IPoolObject<T>
    {
        void Activate(T param);

        IObservable<Unit> OnFinishStream();
    }

}
