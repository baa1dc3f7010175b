using UnityEngine;

namespace phoenix.DeckEditor.dialogs
{
    /// The dialog of the collection's advanced filters; it is closed from its close button.
    public class AdvancedFilterDialog : MonoBehaviour
    {
        /// <summary>
        /// Set when Close is called; nothing here ever sets it back to false.
        /// </summary>
        public bool Closed { get; private set; }

        public void Close()
        {
            Closed = true;
        }
    }
}
