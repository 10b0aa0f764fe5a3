/*
 * Declares a MonoBehaviour component with no members of its own.
 */
using UnityEngine;

namespace UnityGame.Develop
{
    public class ShowOutSafeArea : MonoBehaviour
    {
        #region Properties
        #endregion
    }
}
