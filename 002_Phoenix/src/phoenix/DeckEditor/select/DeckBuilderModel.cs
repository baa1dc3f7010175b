using solnerex.core.deck;
using UnityEngine;

namespace phoenix.DeckEditor.select
{
    /// The deck builder's state kept across scenes: the deck chosen and the scene to go back to.
    public class DeckBuilderModel : MonoBehaviour
    {
        /// <summary>
        /// Null when no return scene has been set.
        /// </summary>
        public PhxScenes? ReturnToScene;

        public DeckComponent SelectedDeck;
    }
}
