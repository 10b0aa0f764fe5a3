/*
 * Drives the tutorial finger. Awake flags the parent Stage as a tutorial, and Start runs a
 * coroutine that traces the stage's hint paths in a loop, moving this object point by point with
 * LeanTween. The Stage's gimmick start calls IGimmick.Start, which hides the children and stops
 * both the loop and any running tween.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityGame.Core;
using UnityGame.Data;

namespace UnityGame.App.Game.Gimmick
{
    public class Tutorial : GimmickBase, IGimmick
    {
        protected override void Awake()
        {
            base.Awake();

            GetComponentInParent<Stage>().IsTutorial = true;
        }

        protected override void Start()
        {
            base.Start();

            StartCoroutine(MoveFinger());
        }

        void IGimmick.Start()
        {
            // Hides the finger and stops the tracing loop and its move once play begins.
            gameObject.SetActiveChild(false);
            StopAllCoroutines();
            LeanTween.cancel(gameObject);
        }

        IEnumerator MoveFinger()
        {
            DataStageConfig data = Stage.Instance.Data;
            // Hint points are stored relative to the Stage object, so each one is shifted by its
            // position.
            Vector2 offset = GameObject.FindWithTag("Stage").transform.position;

            // With no hints the coroutine ends at once and the finger stays where it is.
            if (data.Hints.Count == 0) yield break;

            while (true)
            {
                // This is reset on each pass, so a pass opens with a jump to the first point;
                // within a pass it carries over, so the finger glides from one path's end to the
                // next path's start.
                Vector2? pre = null;

                foreach (var x in data.Hints)
                {
                    foreach (var p in x.Pos.ToList())
                    {
                        bool isNext = false;
                        var pos = p + offset;

                        if (!pre.HasValue)
                        {
                            pre = pos;
                            transform.position = (Vector3)pos;
                            isNext = true;
                        }
                        else
                        {
                            // Duration is 0.5 seconds per unit of distance, so the finger moves
                            // at one speed and a repeated point takes no time.
                            var d = Vector2.Distance(pre.Value, pos) * 0.5f;
                            // The completion callback sets isNext and pre, and the loop below
                            // waits a frame at a time until it fires, so points are visited
                            // strictly in order.
                            LeanTween.move(gameObject, pos, d)
                                .setOnComplete(() => 
                                {
                                    pre = pos;
                                    isNext = true;
                                });
                        }

                        while (!isNext) yield return null;
                    }
                }

                yield return new WaitForSeconds(1.0f);
            }
        }
    }
}
