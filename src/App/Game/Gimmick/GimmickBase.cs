/*
 * Serves as the base for stage pieces: on Awake each one reparents itself under the Stage's
 * transform, and Start is an empty hook for subclasses.
 */
using UnityEngine;

namespace UnityGame.App.Game.Gimmick
{
    public class GimmickBase : MonoBehaviour
    {
        protected virtual void Awake()
        {
            transform.parent = Stage.Instance?.transform;
        }

        protected virtual void Start() { }
    }
}
