/*
 * Backs a carousel arrow button that steps the layout's SelectedIndex one way, chosen by
 * buttonMode, and hides itself when no item lies in that direction.
 */
using phoenix.layout;
using UnityEngine;

namespace phoenix.commerce.openPackDisplay
{
    public class ScrollPacksToOpenOnSelect : MonoBehaviour
    {
        public enum Mode
        {
            Increment,
            Decrement
        }

        [SerializeField]
        private PositionPackItems packPositioner;
        [SerializeField]
        private ContextAndDepthArcLayoutArea layoutArea;
        [SerializeField]
        private GameObject buttonObject;
        [SerializeField]
        private OpenPacksController packController;
        [SerializeField]
        private Mode buttonMode = Mode.Decrement;
        /// <summary>
        /// Starts at -1 so the first Update sets the button's visibility.
        /// </summary>
        private int cachedSelectedIndex = -1;

        private void Update()
        {
            if (cachedSelectedIndex != layoutArea.SelectedIndex)
            {
                cachedSelectedIndex = layoutArea.SelectedIndex;
                buttonObject.SetActive(canScroll());
            }
        }

        private bool canScroll()
        {
            // Decrement is possible from any index above 0.
            if (buttonMode == Mode.Decrement)
            {
                return layoutArea.SelectedIndex > 0;
            }
            else
            {
                // Example: with three layout transforms and selection 2, Increment returns false
                // and the button hides.
                return layoutArea.SelectedIndex < layoutArea.Transforms.Count - 1;
            }
        }

        public void Event_ScrollPacks()
        {
            // Presses are ignored while items move or a pack is opening.
            if (!packPositioner.ItemsInMotion && !packController.OpenInProgress)
            {
                if (buttonMode == Mode.Increment)
                {
                    layoutArea.SelectedIndex++;
                }
                else
                {
                    layoutArea.SelectedIndex--;
                }
            }
        }
    }
}
