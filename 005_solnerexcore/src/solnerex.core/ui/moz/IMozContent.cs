using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.ui.moz
{
    /// What a zoom shows (the zoomed card, its hangers...), placed at a root screen position.
    public interface IMozContent
    {
        bool Active { get; }

        DataComposition TargetData { get; }

        void Activate(DataComposition targetData);

        void Deactivate();

        void SetRootScreenPosition(Vector2 newRootScreenPosition);

        ScreenRect GetScreenAreaOccupiedAtRootPosition(Vector2 rootScreenPosition);
    }
}
