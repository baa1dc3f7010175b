/*
 * Reacts to card input in the collection view: selecting a card records its current owned count as
 * seen by the player, submitting zooms the selected card, and cancel does nothing.
 */
using phoenix.input;
using solnerex.core;
using solnerex.core.collection;
using solnerex.core.archetypes;
using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix {
    /// <summary>
    /// Guarantees that the ZoomSelectedCard fetched with GetComponent in HandleSubmitOnCard exists
    /// on this GameObject.
    /// </summary>
    [RequireComponent( typeof( ZoomSelectedCard ) )]
    public class CollectionCardInputEventHandler
        : MonoBehaviour, IDetailedCardInputEventHandler<ArchetypeComponent> {

        private Collection collection;

        public CollectionCardInputEventHandler() {}

        private void Start() {
            // The collection is resolved only in Start, so a select that arrives before Start
            // would still find it null.
            collection = Finder.FindOrThrow<Collection>();
        }

        public void HandleSelectOnCard( ArchetypeComponent archetype, BaseEventData eventData ) {
            LocalCollectionViewState.Instance.SetOwnedCountSeenByPlayer(
                    archetype.ArchetypeID, collection.GetTotalCount(archetype.ArchetypeID) );
        }

        public void HandleSubmitOnCard( ArchetypeComponent archetype, BaseEventData eventData ) {
            GetComponent<ZoomSelectedCard>().Zoom();
        }

        public void HandleCancelOnCard( ArchetypeComponent archetype, BaseEventData eventData ) { }
    }
}
