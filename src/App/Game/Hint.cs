/*
 * Draws the stage's hint paths as thin line pieces under this object, one child per path, when the
 * stage is a tutorial or hints are on. Hide destroys all of them.
 */
using System.Linq;
using UnityEngine;

namespace UnityGame.App.Game
{
    public class Hint : MonoBehaviour
    {
        [SerializeField] GameObject _PrefabLine;

        void Start()
        {
            if (Stage.Instance.IsTutorial || Config.IsHint)
            {
                Show();
            }
        }

        public void Show()
        {
            // Destroy is deferred to the end of the frame, so the old pieces linger briefly while
            // the new ones are built.
            Hide();

            Vector2 offset = GameObject.FindWithTag("Stage").transform.position;

            Stage.Instance.Data.Hints?.ForEach(x =>
            {
                GameObject go = new GameObject("Hint");
                go.transform.parent = transform;

                Vector2? pre = null;
                var index = 0;
                x.Pos.ToList().ForEach(pos =>
                {
                    // The point's own place in the path, even where a point repeats.
                    var i = index++;
                    pos += offset;

                    // Even, nonzero indices start a new segment, so points pair up as 0-1, 2-3,
                    // 4-5…
                    if (!pre.HasValue || i != 0 && i % 2 == 0)
                    {
                        pre = pos;
                    }
                    else
                    {
                        // Each piece sits at the segment's midpoint, points its right axis along
                        // the segment and is stretched to 1.1 times its length so the ends
                        // overlap; for (0,0) to (2,0) it sits at (1,0) with X scale 2.2.
                        var ins = Instantiate(_PrefabLine, go.transform);
                        ins.transform.position = (Vector3)(pre.Value + pos) / 2;
                        ins.transform.right = (Vector3)(pos - pre.Value).normalized;
                        ins.transform.localScale = new Vector3((pos - pre.Value).magnitude * 1.1f, 0.05f, 0.1f);

                        pre = pos;
                    }
                });
            });
        }

        public void Hide()
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
