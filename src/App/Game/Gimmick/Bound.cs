/*
 * Acts as a bouncer: any Game/Target object that hits its body and has a Rigidbody2D gets an
 * impulse of _Power along this object's rotated up axis.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace UnityGame.App.Game.Gimmick
{
    public class Bound : GimmickBase
    {
        [SerializeField] float _Power;

        protected override void Start()
        {
            base.Start();

            var rb = GetComponentInChildren<Rigidbody2D>();

            rb.OnCollisionEnter2DAsObservable()
                .Where(x => x.gameObject.CompareTag("Game/Target"))
                .Subscribe(x => 
                {
                    var targetRb = x.gameObject.GetComponent<Rigidbody2D>();
                    if (targetRb == null) return;

                    // The rotation turns Vector2.up into the facing direction, so at 90° about Z
                    // the push goes toward -X.
                    targetRb.AddForce(transform.rotation * Vector2.up * _Power, ForceMode2D.Impulse);
                });
        }
    }
}
