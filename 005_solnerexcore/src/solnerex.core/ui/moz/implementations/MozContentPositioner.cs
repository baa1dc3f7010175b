/*
 * Each frame while a source and an active content are set, places the content's root point beside
 * the source's screen rectangle, vertically centred on it. It first measures the content at a
 * trial position to learn how far the content reaches left and right of its root. It then places
 * the content right of the source or, if that would pass the screen's right edge, left of it.
 * Offset components on the same object may adjust the position before it is applied.
 */
using UnityEngine;

namespace solnerex.core.ui.moz.implementations
{
    /// Keeps a zoom's content beside its source on the screen: right of the source when it fits, else left, then
    /// moved by the offset sources beside it.
    public class MozContentPositioner : MonoBehaviour
    {
        IMozSource currentSource;
        IMozContent currentContent;

        public IMozSource CurrentSource
        {
            get { return currentSource; }
            set
            {
                // The change hooks fire only when a different reference is set, so assigning the
                // same source again does nothing.
                if (currentSource != value)
                {
                    currentSource = value;
                    onCurrentSourceChanged(value);
                }
            }
        }

        public IMozContent CurrentContent
        {
            get { return currentContent; }
            set
            {
                if (currentContent != value)
                {
                    currentContent = value;
                    onCurrentContentChanged(value);
                }
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            if (CurrentSource != null && CurrentContent != null && CurrentContent.Active)
            {
                updateContentScreenPosition();
            }
        }

        protected virtual void onCurrentSourceChanged(IMozSource currentSource)
        {
        }

        protected virtual void onCurrentContentChanged(IMozContent currentContent)
        {
        }

        protected void updateContentScreenPosition()
        {
            ScreenRect source = CurrentSource.GetCurrentScreenRect();
            // Trial root position at the source's right edge and vertical centre, used only to
            // measure the content's extents.
            var position = new Vector2(source.X + source.Width, source.Center.y);
            ScreenRect area = CurrentContent.GetScreenAreaOccupiedAtRootPosition(position);
            // Extents relative to the root: an area from x 90 to 210 measured at root x 100 gives
            // leftExtent 10 and rightExtent 110.
            float leftExtent = position.x - area.X;
            float rightExtent = area.X + area.Width - position.x;
            // Moves the root so the content's left edge meets the source's right edge: with the
            // source from x 0 to 100 and the extents above, the root x becomes 110 and the right
            // edge 220.
            position.x = source.X + source.Width + leftExtent;
            if (position.x + rightExtent > Screen.width)
            {
                // Places the content's right edge on the source's left edge: with the source at x
                // 500 and rightExtent 110, the root x becomes 390.
                position.x = source.X - rightExtent;
            }
            // Offsets are looked up every frame and applied in component order, each seeing the
            // position left by the one before.
            foreach (var offset in GetComponents<IMozContentPositionOffsetSource>())
            {
                offset.OffsetContentScreenPosition(CurrentContent, CurrentSource, ref position);
            }
            CurrentContent.SetRootScreenPosition(position);
        }
    }
}
