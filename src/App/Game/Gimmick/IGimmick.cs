/*
 * Declares a contract for objects that offer a single parameterless Start call.
 */
using UnityEngine;

namespace UnityGame.App.Game.Gimmick
{
    public interface IGimmick
    {
        
        void Start();

    }

}
