/*
 * Tracks which card is being dragged and gives a drag position kept inside the visible screen area
 * of dragBounds. Update stores the first press's position each frame, so a position is still
 * available in frames with no press or cursor.
 */
using solnerex.core.input;
using solnerex.core.match;
using solnerex.core.util.extensions;
using UnityEngine;

namespace phoenix.match.clickanddrag
{
    public class ClickAndDrag : MonoBehaviour
    {
        [SerializeField]
        private ColliderBounds dragBounds;

        private InputManager input;
        private Vector2 cachedPosition;

        /// <summary>
        ///     Which card are we currently dragging (null if none).
        /// </summary>
        public EntityComponent DraggedCard { get; set; }

        /// <summary>
        ///     Hold the click data for the primary drag.
        /// </summary>
        public Press DragPress
        {
            get; set;
        }
        public bool AboveMoat { get; set; }

        public EntityComponent MousedOverTarget { get; set; }

        private void Start()
        {
            input = InputManager.Find();
        }

        /// <summary>
        /// Takes the drag press position first, then the cursor, then the last cached position, and
        /// clamps the result. Reading it also refreshes the cache while a press is held.
        /// </summary>
        public Vector2 DragPosition
        {
            get
            {
                var position = cachedPosition;
                if(DragPress != null)
                {
                    cachedPosition = DragPress.Current.Position;
                    position = DragPress.Current.Position;
                }
                else if (input.Cursor.HasValue)
                {
                    position = input.Cursor.Value.Position;
                }

                // Clamping keeps a dragged card inside this rectangle even when the pointer leaves
                // it.
                var fullRect = dragBounds.GetLargestVisibleScreenRect();
                position.x = Mathf.Clamp(position.x, fullRect.XMin, fullRect.XMax);
                position.y = Mathf.Clamp(position.y, fullRect.YMin, fullRect.YMax);

                return position;
            }
        }

        private void Update()
        {
            if(input.Presses.Count > 0)
            {
                cachedPosition = input.Presses[0].Current.Position;
            }
        }
    }
}
