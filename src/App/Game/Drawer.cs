/*
 * Turns drags into chains of line segments under a new object spawned from _PrefabObject in the
 * stage. A drag start or move begins a drawing only in Game status, with no drawing active and the
 * point off UI and clear of blocking layers. Later moves add a segment each time the pointer has
 * gone at least Define.LineLength, spending length through the stage. drawEnd runs on drag end or
 * when no length is left: a drawing with segments is released through DrawObject.Play, and an
 * empty one is destroyed. Clear status destroys a drawing still in progress.
 */
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;
using UnityGame.Touch;
using UnityGame.App.Manager;
using Define = UnityGame.App.Define;

namespace UnityGame.App.Game
{
    public class Drawer : MonoBehaviour
    {
        #region Properties
        [SerializeField]
        GameObject _PrefabObject = null;

        [SerializeField]
        GameObject _PrefabLine = null;
        #endregion

        void Start()
        {
            // 初期化.
            GameObject root = null;
            Vector2 touchPos = Vector2.zero;
            Drag2DNoCollider drag = this.GetComponent<Drag2DNoCollider>();

            Stage stageSystem = Stage.Instance;
            bool bTouching = false;
            bool bDraw = false;
            bool bEnable = false;

            float seSec = 0f;

            // ゲーム状態.
            stageSystem.OnGameStatusObservable().Subscribe( x => 
            {
                // Every status change recomputes bEnable, so leaving Game status blocks all drag
                // handling. Only a later Game status reopens it after the length has run out.
                bEnable = x == Define.GameStatus.Game;
            });

            // ステージクリア.
            stageSystem.OnGameStatusObservable()
                .Where( x => x == Define.GameStatus.Clear)
                .Where( _ => root != null)
                .Subscribe( _ => 
                {          
                    // Only a drawing still in progress is destroyed here, because drawEnd nulls
                    // root once a drawing is released.
                    Destroy(root);
                    SoundManager.Instance?.StopSe(SoundManager.Se.Draw);
                });

            // 開始.
            drag.OnDragStart()
                .Merge(drag.OnDrag())
                .Where( _ => bEnable)
                .Where( x => bTouching == false)
                .Where( x => IsUIArea(x) == false)
                .Where( x => IsValidArea(null, x) )
                .Subscribe(x =>
                {
                    // touchPos is the start of the next segment, and bDraw stays false until a
                    // segment is placed.
                    touchPos = x;
                    // Because OnDrag is merged in, a drag that starts on a blocked spot begins
                    // drawing at the first valid point it moves to.
                    root = Instantiate(_PrefabObject, stageSystem.transform);
                    bTouching = true;
                    bDraw = false;
                });

            // 終了.
            UnityAction drawEnd = () =>
            {
                // A drawing with at least one segment goes to the stage, and root is nulled so
                // that neither Clear nor a later drawEnd destroys it.
                if(bDraw == true)
                {
                    stageSystem?.OnGimmickStart();
                    root?.GetComponent<DrawObject>().Play();
                    root = null;
                }
                else
                {
                    // A touch that placed no segment discards the empty root.
                    Destroy(root);
                }
                
                bTouching = false;
                bDraw = false;
                SoundManager.Instance?.StopSe(SoundManager.Se.Draw);
            };

            // 実行中.
            drag.OnDrag()
                .Where( _ => bEnable)
                .Where( _ => bTouching == true)
                .Where( x => IsValidArea(touchPos, x))
                .Subscribe(x =>
                {
                    Vector2 oldPos = touchPos;
                    Vector2 newPos = x;
                    float distance = (newPos - oldPos).magnitude;


                    // Shorter moves add nothing and leave touchPos in place, so the distance keeps
                    // growing until it reaches LineLength. One segment then spans the whole move.
                    if(distance >= Define.LineLength)
                    {
                        // ある程度移動していれば.
                        GameObject line = Instantiate(_PrefabLine, root.transform);
                        line?.GetComponent<Line>().SetPos(oldPos, newPos);
                        // The next segment starts where this one ended, which keeps the chain
                        // joined end to end as DrawObject expects.
                        touchPos = newPos;

                        bDraw = true;

                        SoundManager.Instance?.PlaySe(SoundManager.Se.Draw);
                        // seSec counts time across drag events since the last segment. The else
                        // branch stops the draw sound after 0.1 s without a new segment, e.g. when
                        // the pointer pauses.
                        seSec = 0;

                        // ステージ側に長さを通知.
                        float sub = stageSystem.AddDrawLength(distance);
                        // The result is used as the length left. At zero or below, the drawing
                        // ends at once and bEnable is cleared, so drag events are ignored until
                        // the stage next reports Game status.
                        if(sub <= 0.0f)
                        {
                            drawEnd.Invoke();

                            // 処理中.
                            bEnable = false;
                        }
                    }
                    else
                    {
                        seSec += Time.deltaTime;
                        if(seSec >= 0.1f)
                        {
                            SoundManager.Instance?.StopSe(SoundManager.Se.Draw);
                        }
                    }
                    
                });

            // 終了.
            drag.OnDragEnd()
                .Where( _ => bEnable)
                .Subscribe(_ =>
                {
                   // After the length has run out, bEnable is false and this is skipped, because
                   // drawEnd has already run.
                   drawEnd.Invoke();
                });
        }

        /// <summary>
        /// UI上かどうかの判定.
        /// </summary>
        /// <returns> true:UI上に座標がある false:UI上にない </returns>
        private bool IsUIArea(Vector3 pos)
        {
            // Vector3.forward converts to a zero 2D direction, so the cast only reports a UI-layer
            // collider that contains the point itself.
            int layerUI = 1 << LayerMask.NameToLayer("UI");

            RaycastHit2D hit = Physics2D.Raycast(pos, Vector3.forward,float.MaxValue, layerUI ) ;
            return (hit.collider != null);
        }

        /// <summary>
        /// 書いていい領域か.
        /// </summary>
        /// <returns> true:書いていい false:書いては行けない</returns>
        private bool IsValidArea( Vector3? old, Vector3 pos)
        {
            // Checks the Prohibition, Ball, Default (outside the frame) and Line layers in turn,
            // and returns false on the first hit. With no old point it tests the point alone. With
            // one, it linecasts the whole new segment, so a segment cannot cross a blocking
            // collider even when both of its ends are clear.
            int layerMask = 1 << LayerMask.NameToLayer("Prohibition");

            RaycastHit2D hit = new RaycastHit2D();
            if(old == null)
            {
                hit = Physics2D.Raycast(pos, Vector3.forward,float.MaxValue, layerMask ) ;
            }
            else
            {
                hit = Physics2D.Linecast(old.Value, pos, layerMask);
            } 
            
            if(hit.collider != null)
            {
                return false;
            }

            // ボール.
            layerMask = 1 << LayerMask.NameToLayer("Ball");
            if(old == null)
            {
                hit = Physics2D.Raycast(pos, Vector3.forward,float.MaxValue, layerMask ) ;
            }
            else
            {
                hit = Physics2D.Linecast(old.Value, pos, layerMask);
            } 

            if(hit.collider != null)
            {
                return false;
            }

            // 枠外.
            layerMask = 1 << LayerMask.NameToLayer("Default");
            if(old == null)
            {
                hit = Physics2D.Raycast(pos, Vector3.forward,float.MaxValue, layerMask ) ;
            }
            else
            {
                hit = Physics2D.Linecast(old.Value, pos, layerMask);
            } 

            if(hit.collider != null)
            {
                return false;
            }

            // 線.
            layerMask = 1 << LayerMask.NameToLayer("Line");
            if(old == null)
            {
                hit = Physics2D.Raycast(pos, Vector3.forward,float.MaxValue, layerMask ) ;
            }
            else
            {
                hit = Physics2D.Linecast(old.Value, pos, layerMask);
            } 
            
            if(hit.collider != null)
            {
                return false;
            }
            return true;
        }


    }
}
