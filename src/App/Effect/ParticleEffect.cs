using UnityGame.Core.Effect;

namespace UnityGame.App.Effect
{
    /// <summary>
    /// A particle effect (EffectType.SampleParticle): finishes when its particles stop.
    /// </summary>
    public class ParticleEffect : EffectBase
    {
    }
}
