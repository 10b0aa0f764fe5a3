/*
 * Wraps EffectSystem with types: Instance casts the shared EffectSystem singleton, which throws if
 * it is not an EffectManager, and Activate passes the enum on as its int value.
 */
using UnityEngine;
using UnityGame.Core;
using UnityGame.Core.Effect;

namespace UnityGame.App.Manager
{
    [DisallowMultipleComponent]
    public class EffectManager : EffectSystem
    {
        public static EffectManager Instance
        {
            get => (EffectManager)Singleton<EffectSystem>.Instance;
        }

        public void Activate(EffectType type, Vector3 wpos, Quaternion rot, Transform parent = null)
        {
            base.Activate((int)type, wpos, rot, parent);
        }
    }
}
