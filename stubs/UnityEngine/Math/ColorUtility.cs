// Stand-in for UnityEngine.ColorUtility: a colour as the hexadecimal text rich text takes.
namespace UnityEngine
{
    public static class ColorUtility
    {
        /// "RRGGBB", each channel clamped to 0..1 and scaled to a byte.
        public static string ToHtmlStringRGB(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}", toByte(color.r), toByte(color.g), toByte(color.b));
        }

        static int toByte(float channel)
        {
            return (int)System.Math.Round(Mathf.Clamp01(channel) * 255f);
        }
    }
}
