/*
 * Runs the hint purchase popup. Clicks on the Hud/Hint button, throttled by the click interval,
 * open a popup that is built from the prefab on first use and reused after. Yes runs AdVideo.Show
 * with a callback that turns hints on and reloads the Game scene, and No closes the popup.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Ad;
using UnityGame.Core.UI;

namespace UnityGame.App.Game.Presenter
{
    public class Hint : UIBase
    {
        [SerializeField] GameObject _Prefab;

        void Start()
        {
            // The closure keeps this across clicks, so the popup and its button subscriptions are
            // created only once.
            GameObject ins = null;

            var btn = GameObject.FindWithTag("Hud/Hint").GetComponent<Button>();
            btn.OnClickAsObservable()
                .ThrottleFirst(TimeSpan.FromSeconds(Utility.Utility.ClickInterval))
                .Subscribe(_ =>
                {
                    if (ins == null)
                    {
                        ins = GameObject.Instantiate(_Prefab, _UI.transform);

                        var list = ins.GetComponentsInChildren<Button>(true).ToList();

                        var yes = list.FirstOrDefault(x => x.CompareTag("Hint/Yes"));

                        yes?.OnClickAsObservable()
                            .Subscribe(__ =>
                            {
                                AdVideo.Show(() =>
                                {
                                    OnDecide();
                                    Config.IsHint = true;
                                    GetComponentInParent<UnityGame.App.Scene.Game>().Reload(true);
                                });
                                PlaySeDecide();
                            })
                            .AddTo(this);

                        var no = list.FirstOrDefault(x => x.CompareTag("Hint/No"));

                        no?.OnClickAsObservable()
                            .Subscribe(__ =>
                            {
                                Close();
                                PlaySeDecide();
                            })
                            .AddTo(this);

                        // The values the ad stream pushes enable or disable Yes, and AddTo binds
                        // every subscription here to this component's lifetime.
                        AdVideo.OnStream()?
                            .Subscribe(x => yes.interactable = x)
                            .AddTo(this);
                    }

                    Open();
                    PlaySeDecide();
                });

            // This is set once at start, so the button is disabled while Config.IsHint is already
            // true.
            btn.interactable = !Config.IsHint;
        }
    }
}
