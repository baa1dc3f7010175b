/*
 * Holds a width and height in pixels with value equality, and reads the current size, the
 * full-screen modes and the density from Unity's Screen. Two instances with the same numbers are
 * equal under Equals and ==, so they can be matched in lists or used as dictionary keys.
 */
using System.Linq;
using UnityEngine;

namespace solnerex.core.video
{
    /// A screen size in pixels: the current one, those the display offers full screen, and the display's density.
    public sealed class ScreenResolution
    {
        public ScreenResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public static ScreenResolution Current
        {
            get { return new ScreenResolution(Screen.width, Screen.height); }
        }

        /// The display's full-screen resolutions, smallest first.
        public static ScreenResolution[] FullScreens
        {
            get
            {
                // Screen.resolutions can list a size once per refresh rate; those become equal
                // entries here, and none are removed.
                return Screen.resolutions.Select(r => new ScreenResolution(r.width, r.height))
                    .OrderBy(r => r.Width).ThenBy(r => r.Height).ToArray();
            }
        }

        /// Dots per inch of the display.
        public static float DPI
        {
            get { return Screen.dpi; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as ScreenResolution;
            return other != null && other.Width == Width && other.Height == Height;
        }

        public override int GetHashCode()
        {
            // Example: 1920x1080 hashes to 1920*31+1080 = 60600.
            return Width * 31 + Height;
        }

        public static bool operator ==(ScreenResolution a, ScreenResolution b)
        {
            // Tests a for null by reference so that comparing with null does not recurse into this
            // operator.
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(ScreenResolution a, ScreenResolution b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return Width + "x" + Height;
        }
    }
}
