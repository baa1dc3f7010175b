/*
 * Shows the card on the currently selected UI element in a ZoomedCardController, reading the card
 * from that element's SubscriptionProvider data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using phoenix.DeckEditor.dialogs;
using System;
using solnerex.core.data;
using solnerex.core.archetypes;
using phoenix.deckEditor;

namespace phoenix {

    public class ZoomSelectedCard : MonoBehaviour {

        [SerializeField] ZoomedCardController zoomedCardController;

        public ZoomSelectedCard() {
        }

        public void Zoom() {
            // A missing inspector reference is treated as a setup error, while having no selection
            // or no data below simply returns.
            if( zoomedCardController == null ) {
                throw new InvalidOperationException( "ZoomSelectedCard requires a non-null ZoomedCardPromptBehaviour to function." );
            }

            var selected = EventSystem.current.currentSelectedGameObject;

            if( selected == null ) { return;}

            var subscription = selected.GetComponent<SubscriptionProvider>();
            if( subscription == null || subscription.Data == null ) { return;}

            ArchetypeComponent archetype;
            // An ArchetypeComponent in the data wins; otherwise the archetype of an ArchetypeStack
            // is used, and data holding neither is ignored.
            if( !subscription.Data.TryGetOne( out archetype ) ) {
                ArchetypeStack stack;
                if( !subscription.Data.TryGetOne( out stack ) ) {
                    return;
                }
                archetype = stack.Archetype;
            }

            zoomedCardController.SetCard( archetype.Composition );
        }

    }

}
