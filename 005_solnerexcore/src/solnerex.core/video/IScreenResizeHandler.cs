using System.Collections;

namespace solnerex.core.video
{
    /// A behaviour told around each change of the screen's resolution (SetResolutionCommand): before, waited on; after.
    public interface IScreenResizeHandler
    {
        IEnumerator PreScreenResize();

        void PostScreenResize();
    }
}
