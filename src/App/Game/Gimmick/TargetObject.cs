/*
 * Reloads the Game scene the first time this object's body hits a Game/Dead object, unless the
 * stage has already reached Clear.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace UnityGame.App.Game.Gimmick
{
    public class TargetObject : GimmickBase
    {
        protected override void Start()
        {
            base.Start();

            // The status subscription sets this and the collision filter reads it, so a target
            // that falls after the goal does not restart the stage.
            bool isClear = false;

            Stage.Instance.OnGameStatusObservable()
                .Where(x => x == Define.GameStatus.Clear)
                .Subscribe(_ => 
                {
                    isClear = true;
                });

            GetComponentInChildren<Rigidbody2D>().OnCollisionEnter2DAsObservable()
                .Where(_ => !isClear)
                .Where(x => x.gameObject.CompareTag("Game/Dead"))
                .Take(1)
                .Subscribe(_ =>
                {
                    GetComponentInParent<UnityGame.App.Scene.Game>().Reload(true);
                });
        }
    }
}
