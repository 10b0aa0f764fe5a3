using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Data
{
    /// <summary>
    /// Settings of one stage, loaded from Resources as "Stage{N}".
    /// </summary>
    public class DataStageConfig : ScriptableObject
    {
        public bool IsTutorial;

        /// <summary>
        /// The best line length; the ink runs out at three times it.
        /// </summary>
        public float BestLength = 5f;

        /// <summary>
        /// Hint paths, each a list of points relative to the stage.
        /// </summary>
        public List<HintData> Hints = new List<HintData>();

        [Serializable]
        public class HintData
        {
            public List<Vector2> Pos = new List<Vector2>();
        }
    }
}
