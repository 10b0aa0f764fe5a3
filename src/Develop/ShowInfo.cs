/*
 * Declares a MonoBehaviour component with no members of its own.
 */
using UnityEngine;

namespace UnityGame.Develop
{
    public class ShowInfo : MonoBehaviour
    {
        #region Properties
        #endregion
    }
}
