/*
 * Mouse handler for the collection view that zooms a card on click through the assigned
 * ZoomController and ignores drag ends.
 */
using solnerex.core.input.click;
using solnerex.core.input.drag;
using phoenix.draft.data;
using phoenix.DeckEditor.dialogs;

namespace phoenix.CardView {
    class CollectionMouseHandler : CardSelectMouseHandler {
        protected override void handleClick(ClickedEvent evt) { tryZoom(evt); }
        protected override void handleDragEnd(DragEndedEvent evt) { }
        protected override ZoomedCardController zoomController { get { return ZoomController; } }

        public ZoomedCardController ZoomController;
    }
}
