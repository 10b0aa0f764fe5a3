/*
 * Turns stars on and off, ordered by their parents' sibling index, according to the stage's
 * remaining draw rate.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.App.Game.Presenter
{
    public class Star : MonoBehaviour
    {
        void Start()
        {
            var stars = GameObject.FindGameObjectsWithTag("Hud/Star")
                .OrderBy(x => x.transform.parent.GetSiblingIndex()).Select(x => x.GetComponent<Image>())
                .ToList();

            Stage.Instance.OnDrawLengthRateObservable()
                .Subscribe(x =>
                {
                    stars.ForEach(y =>
                    {
                        var n = stars.IndexOf(y);
                        // Star n is on when the rate is at least n/count; with three stars the
                        // thresholds are 0, 1/3 and 2/3, so a rate of 0.5 lights two and the first
                        // is always lit.
                        y.enabled = x >= 1.0f / stars.Count * n;
                    });
                });
        }
    }
}
