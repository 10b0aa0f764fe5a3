/*
 * Enumerates effect kinds as integers.
 */
using UnityEngine;

namespace UnityGame.App.Manager {
    /// <summary>
    /// Max stays last, so its value counts the entries above it, here one.
    /// </summary>
    public enum EffectType : int {
        //====================== ここから指定 ======================
        SampleParticle = 0,
        //=================================================
        Max                 //データの数
        //=================================================
    }

}
