using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Data
{
    /// <summary>
    /// The stages in play order; a stage's position in Order is what the player sees as its
    /// number.
    /// </summary>
    public class DataStage : ScriptableObject
    {
        public List<StageOrder> Order = new List<StageOrder>();

        [Serializable]
        public class StageOrder
        {
            public int StageNo;
        }
    }
}
