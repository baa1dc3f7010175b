/*
 * Turns mouse-wheel scrolling and cursorless drag swipes into single steps of the layout's
 * SelectedIndex, but only while the CurrentInputModuleType on the current EventSystem reports
 * MouseOrTouch. dirtyUpdate caches that type string whenever the model changes, and both handlers
 * compare against the cached value. The drag listener added in Start is removed in OnDestroy.
 */
using solnerex.core;
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using solnerex.core.input.drag;
using phoenix.layout;
using phoenix.packs;
using phoenix.util;
using InputUtil = phoenix.util.InputUtil;
using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix.commerce.openPackDisplay
{
    public class ScrollPackListOnInput : VersionedView<CurrentInputModuleType>, IScrollHandler
    {
        [SerializeField]
        private ContextAndDepthArcLayoutArea layoutArea;
        [SerializeField]
        private PositionPackItems packPositioner;
        [SerializeField]
        private OpenPacksController packController;
        private string currentInputModuleType;
        private InputManager inputManager;

        protected override void Start()
        {
            base.Start();

            Model = EventSystem.current.GetComponentOrThrow<CurrentInputModuleType>();
            transform.AddListener<DragEndedEvent>(handleDragEnded);
            inputManager = Finder.FindOrThrow<InputManager>();
        }

        private void OnDestroy()
        {
            transform.RemoveListener<DragEndedEvent>(handleDragEnded);
        }

        protected override void dirtyUpdate()
        {
            currentInputModuleType = Model.CurrentType;
        }

        public void OnScroll(PointerEventData eventData)
        {
            // Wheel input is ignored while items move or a pack is opening. Scrolling up (positive
            // y) moves to the previous index and scrolling down to the next; zero does nothing.
            if (currentInputModuleType == "MouseOrTouch" && !packPositioner.ItemsInMotion && !packController.OpenInProgress)
            {
                if (eventData.scrollDelta.y > 0)
                {
                    layoutArea.SelectedIndex--;
                }
                else if (eventData.scrollDelta.y < 0)
                {
                    layoutArea.SelectedIndex++;
                }
            }
        }

        private void handleDragEnded(DragEndedEvent evt)
        {
            // Swipes count only when there is no cursor. A left swipe moves to the previous index
            // and a right swipe to the next; other directions do nothing.
            bool hasCursor = inputManager.Cursor.HasValue;
            if (!hasCursor && currentInputModuleType == "MouseOrTouch")
            {
                InputUtil.SwipeDirection swipeDirection = InputUtil.GetSwipeDirection(evt);
                if (swipeDirection == InputUtil.SwipeDirection.Left)
                {
                    layoutArea.SelectedIndex--;
                }
                else if (swipeDirection == InputUtil.SwipeDirection.Right)
                {
                    layoutArea.SelectedIndex++;
                }
            }
        }
    }
}
