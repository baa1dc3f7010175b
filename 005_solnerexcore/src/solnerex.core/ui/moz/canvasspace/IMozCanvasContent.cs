using UnityEngine;

namespace solnerex.core.ui.moz.canvasspace
{
    /// A zoom content drawn on a canvas.
    public interface IMozCanvasContent : IMozContent
    {
        Canvas ContentCanvas { get; }
    }
}
