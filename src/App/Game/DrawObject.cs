/*
 * Mirrors the Line children of this object into its LineRenderer every frame. Once Play is called,
 * it turns on 2D physics for the drawn shape, which destroys itself on touching a collider tagged
 * Game/Dead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;
using UnityGame.App.Manager;
using Define = UnityGame.App.Define;

namespace UnityGame.App.Game
{
    public class DrawObject : MonoBehaviour
    {
        void Start()
        {
            LineRenderer line = this.GetComponent<LineRenderer>();

            // 線に変化があったら更新する.
            int childNum = 0;
            List<Line> listLine = null;
            this.UpdateAsObservable()
                .Subscribe( _ => 
                {
                    // The Line list is fetched again only when the child count changes, but the
                    // positions are rewritten every frame.
                    if(childNum != transform.childCount)
                    {
                        childNum = transform.childCount;
                        listLine = GetComponentsInChildren<Line>().ToList();
                    }
                    // The segments are treated as joined end to end, so n segments need n+1
                    // points: the first Line gives Pos1 and Pos2, and each later one gives only
                    // Pos2. For example, 3 lines give 4 points.
                    line.positionCount = childNum + 1;

                    int num = 0;
                    listLine?.ForEach(x => 
                    {
                        if(num == 0)
                        {
                            line.SetPosition(num ++, x.Pos1);
                        }
                        line.SetPosition(num ++, x.Pos2);
                    });
                });
        }

        public void Play()
        {
            Rigidbody2D rigidbody2D = this.GetComponent<Rigidbody2D>();
            rigidbody2D.simulated = true;

            // デッドゾーン関連.
            this.OnCollisionEnter2DAsObservable()
                .Where( x => x.gameObject.CompareTag("Game/Dead"))
                .Subscribe( _ => 
                {
                    // Destroying the whole object also removes its Line children.
                    Destroy(gameObject);
                });
        }
    }
}
