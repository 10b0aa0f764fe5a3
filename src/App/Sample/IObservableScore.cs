/*
 * Exposes a score as an observable stream of integers that subscribers can follow.
 */
using System;

namespace UnityGame.App.Sample {


    public interface IObservableScore {

        IObservable<int> GetScore();

    }

}
