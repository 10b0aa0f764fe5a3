/*
 * Represents a drawn line. SetPos centers it between two points and sizes child 0 to span them,
 * and Pos1 and Pos2 give the ends wherever the object has since moved or turned.
 */
using UnityEngine;

namespace UnityGame.App.Game
{
    public class Line : MonoBehaviour
    {
        Vector2 _StartPosOffset;
        Vector2 _EndPosOffset;

        void Start()
        {
        }

        public void SetPos(Vector2 startPos, Vector2 endPos)
        {
            transform.position = (Vector3)(startPos + endPos) / 2;
            transform.GetChild(0).right = (Vector3)(endPos - startPos).normalized;
            transform.GetChild(0).localScale = new Vector3((endPos - startPos).magnitude * 1.1f, Define.LineWidth, 0.1f);
            // The ends are kept relative to the center: for (0,0) to (4,0) they are (-2,0) and
            // (2,0), and after a 90° turn Pos1 reads (2,-2).
            _StartPosOffset = startPos - (Vector2)transform.position;
            _EndPosOffset = endPos - (Vector2)transform.position;
        }

        public Vector2 Pos1
        {
            get => transform.position + transform.rotation * (Vector3)_StartPosOffset;
        }

        public Vector2 Pos2
        {
            get => transform.position + transform.rotation * (Vector3)_EndPosOffset;
        }
    }
}
