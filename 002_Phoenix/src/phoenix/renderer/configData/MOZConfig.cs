using solnerex.core.data.composition;

namespace phoenix.renderer.configData
{
    /// How a shown card zooms on mouse-over: what, where, after how long, and whether animated.
    public sealed class MOZConfig : DataComponent
    {
        public MOZType Type;

        /// <summary>
        /// The zoom prefers the right side unless set otherwise.
        /// </summary>
        public MOZPosition Position = MOZPosition.PreferRight;

        public float Delay;

        public bool NoAnimate;

        /// Whether the configuration is that of the zoomed copy of a card.
        public bool IsMoz;

        /// Takes the other configuration's values.
        public void Copy(MOZConfig other)
        {
            // IsMoz is not copied, so the target keeps its own zoomed-copy flag.
            Type = other.Type;
            Position = other.Position;
            Delay = other.Delay;
            NoAnimate = other.NoAnimate;
        }
    }
}
