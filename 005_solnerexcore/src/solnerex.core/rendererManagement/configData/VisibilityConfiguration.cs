using solnerex.core.data.composition;

namespace solnerex.core.rendererManagement.configData
{
    /// Where a card composition is shown this frame, and whether it is shown at all.
    public class VisibilityConfiguration : DataComponent
    {
        public GlobalTransform Transform;

        public bool Show;
    }
}
