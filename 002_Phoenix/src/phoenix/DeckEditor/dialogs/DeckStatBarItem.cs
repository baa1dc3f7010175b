using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.dialogs
{
    /// One bar of the deck's card-type chart: the card type it counts, its fill and its label.
    public class DeckStatBarItem : MonoBehaviour
    {
        /// <summary>
        /// Plain public fields; this component holds data only and has no behaviour.
        /// </summary>
        public VisualCardTypes VisualType;

        public Image Image;

        public Text Label;
    }
}
