using UnityEngine;

namespace UnityGame.App.Effect
{
    /// <summary>
    /// Packs values in 0..1 into one float for the shiny shader, which unpacks them by the same
    /// steps. The packed integer stays under 2^24, so the float holds it exactly.
    /// </summary>
    public static class Shiny
    {
        /// <summary>
        /// Four values of 6 bits each (63 steps): x in the lowest bits, w in the highest.
        /// </summary>
        public static float PackToFloat(float x, float y, float z, float w)
        {
            const int precision = (1 << 6) - 1;
            return (Mathf.FloorToInt(Mathf.Clamp01(w) * precision) << 18)
                + (Mathf.FloorToInt(Mathf.Clamp01(z) * precision) << 12)
                + (Mathf.FloorToInt(Mathf.Clamp01(y) * precision) << 6)
                + Mathf.FloorToInt(Mathf.Clamp01(x) * precision);
        }

        /// <summary>
        /// Two values of 12 bits each (4095 steps): x in the lower bits.
        /// </summary>
        public static float PackToFloat(float x, float y)
        {
            const int precision = (1 << 12) - 1;
            return (Mathf.FloorToInt(Mathf.Clamp01(y) * precision) << 12)
                + Mathf.FloorToInt(Mathf.Clamp01(x) * precision);
        }
    }
}
