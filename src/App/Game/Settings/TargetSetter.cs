/*
 * Carries inspector data only: a list of entries, each a target object with a show flag, a size
 * and a position, and the class has no methods that read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App.Game.Settings
{
    /// <summary>
    /// Holds per-side target settings from the inspector.
    /// </summary>
    public class TargetSetter : MonoBehaviour
    {
        enum Type
        {
            Top,
            Under,
            Right,
            Left,
        }

        [Serializable]
        class TargetData
        {
            public GameObject Target;
            public bool IsShow;
            public float Size;
            public float Pos;
        }

        [SerializeField] List<TargetData> _Targets;
    }
}
