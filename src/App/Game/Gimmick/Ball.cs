/*
 * Runs a ball piece. The first time its body touches a collider tagged Game/Target, it marks
 * itself complete, which sets the stage to Clear, spawns the effect prefab at the contact, flashes
 * both sprites and plays the goal sound. Touching a Game/Dead object before that reloads the Game
 * scene once. Its IGimmick.Start, called by the Stage when gimmicks begin, turns the body Dynamic.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;
using UnityGame.App.Manager;

namespace UnityGame.App.Game.Gimmick
{
    public class Ball : GimmickBase, IGimmick
    {
        enum Status
        {
            None,
            Complete,
        }

        [SerializeField] GameObject _PrefabEffect;

        protected override void Start()
        {
            base.Start();

            var rb = GetComponentInChildren<Rigidbody2D>();
            var renderer = GetComponentInChildren<SpriteRenderer>();

            // Only the change to Complete passes the filter, because the initial None value that
            // ReactiveProperty emits on subscribe is dropped.
            var statusStream = new ReactiveProperty<Status>();
            statusStream
                .Where(x => x == Status.Complete)
                .Subscribe(_ => 
                {
                    var stage = Stage.Instance;
                    if (stage == null) return;

                    stage.SetGameStatus(Define.GameStatus.Clear);
                });
            UnityAction<SpriteRenderer> flashing = (sr) =>
            {
                if (sr == null) return;

                // Fades alpha from 1 to 0.5 in 0.1 s and, with one ping-pong loop, back to 1,
                // giving a blink of about 0.2 s.
                LeanTween.value(gameObject, 1f, 0.5f, 0.1f)
                    .setLoopPingPong(1)
                    .setOnUpdate((x) => sr.SetColorA(x));
            };

            rb.OnCollisionEnter2DAsObservable()
                .Where(_ => statusStream.Value == Status.None)
                .Where(x => x.collider.CompareTag("Game/Target"))
                .Subscribe(x => 
                {
                    statusStream.Value = Status.Complete;

                    Instantiate(_PrefabEffect, x.GetContact(0).point, Quaternion.identity);

                    flashing.Invoke(renderer);
                    flashing.Invoke(x.collider.GetComponent<SpriteRenderer>());

                    SoundManager.Instance?.PlaySe(SoundManager.Se.Goal);
                });

            rb.OnCollisionEnter2DAsObservable()
                .Where(_ => statusStream.Value == Status.None)
                .Where(x => x.gameObject.CompareTag("Game/Dead"))
                .Take(1)
                .Subscribe(_ => 
                {
                    GetComponentInParent<UnityGame.App.Scene.Game>().Reload(true);
                });
        }

        void IGimmick.Start()
        {
            var rb = GetComponentInChildren<Rigidbody2D>();
            rb.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
