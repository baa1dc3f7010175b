namespace solnerex.core.video
{
    /// Rules on screen shapes.
    public static class ScreenResolutionUtil
    {
        /// Whether the width-to-height ratio lies between min and max (both included).
        public static bool AspectWithinRange(ScreenResolution resolution, float min, float max)
        {
            if (resolution.Height == 0)
            {
                return false;
            }
            float aspect = (float)resolution.Width / resolution.Height;
            return aspect >= min && aspect <= max;
        }
    }
}
