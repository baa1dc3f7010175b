namespace solnerex.core.util.extensions
{
    /// Screen placement of bounds, as extensions.
    public static class MonoBoundsExtensions
    {
        public static ScreenRect GetLargestVisibleScreenRect(this MonoBounds monoBounds)
        {
            return RayUtil.GetLargestVisibleScreenRect(monoBounds);
        }
    }
}
