using UnityEngine;

namespace phoenix.animation.sequence
{
    /// Colour steps of the animation sequences: the same colour at another opacity.
    public static class ColorExtensions
    {
        public static Color WithAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }
    }
}
