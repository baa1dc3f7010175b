/*
 * Exposes whether something is being dragged by watching a sibling ClickAndDrag or
 * CardSelectMouseHandler. Either may be missing. The flag changes only when the watched dragged
 * item changes.
 */
using phoenix.draft.data;
using phoenix.match.clickanddrag;
using UnityEngine;

namespace phoenix.UI
{
    public class TrackDraggingObjectStatus : MonoBehaviour
    {
        CardSelectMouseHandler cardSelectHandler;
        ClickAndDrag clickAndDrag;
        solnerex.core.match.EntityComponent lastDraggedEntity;
        GameObject lastDraggedGameObject;
        public bool Dragging
        {
            get
            {
                return dragging;
            }
        }

        bool dragging = false;

        void Start()
        {
            cardSelectHandler = GetComponent<CardSelectMouseHandler>();
            clickAndDrag = GetComponent<ClickAndDrag>();
        }

        void Update()
        {
            // ClickAndDrag takes priority: the handler is checked only in frames where the
            // ClickAndDrag card did not change. If both change in one frame, the ClickAndDrag
            // result applies first and the handler's result applies on the next frame.
            if (clickAndDrag != null && lastDraggedEntity != clickAndDrag.DraggedCard)
            {
                lastDraggedEntity = clickAndDrag.DraggedCard;
                dragging = clickAndDrag.DraggedCard != null;
            }
            else if (cardSelectHandler != null && lastDraggedGameObject != cardSelectHandler.DraggingObject)
            {
                lastDraggedGameObject = cardSelectHandler.DraggingObject;
                dragging = cardSelectHandler.DraggingObject != null;
            }
        }
    }
}
