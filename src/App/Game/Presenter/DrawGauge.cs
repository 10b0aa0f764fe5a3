/*
 * Keeps the slider's value equal to the stage's remaining draw rate, starting from the current
 * value that the property replays on subscribe.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.App.Game.Presenter
{
    public class DrawGauge : MonoBehaviour
    {
        void Start()
        {
            var slider = GetComponent<Slider>();

            Stage.Instance.OnDrawLengthRateObservable()
                .Subscribe(x => 
                {
                    slider.value = x;
                });
        }
    }
}
