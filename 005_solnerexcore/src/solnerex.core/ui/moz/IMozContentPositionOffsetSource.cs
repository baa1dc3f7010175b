using UnityEngine;

namespace solnerex.core.ui.moz
{
    /// Moves a zoom's content from the position its positioner chose.
    public interface IMozContentPositionOffsetSource
    {
        void OffsetContentScreenPosition(IMozContent mozContent, IMozSource source, ref Vector2 contentScreenPosition);
    }
}
