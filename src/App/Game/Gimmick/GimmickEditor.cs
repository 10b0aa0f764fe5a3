/*
 * Declares a MonoBehaviour component with no members of its own.
 */
using UnityEngine;
using Define = UnityGame.App.Define;

namespace UnityGame.App.Game.Gimmick
{
    public class GimmickEditor : MonoBehaviour
    {
    }
}
