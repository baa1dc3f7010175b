using solnerex.core.data.composition;

namespace phoenix.renderer.configData
{
    /// Whether a shown card has come to rest at its place or is still moving there.
    public sealed class MotionData : DataComponent
    {
        /// <summary>
        /// A new or reset card counts as at rest until something sets this false.
        /// </summary>
        public bool AtRest = true;

        public void Reset()
        {
            AtRest = true;
        }
    }
}
