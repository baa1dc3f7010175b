/*
 * Forwards select, submit and cancel events on a card to whichever detailed handlers Finder can
 * locate, one for the card's archetype and one for its entity. dataChanged caches both components
 * from the subscribed data. Each event calls the archetype handler first and then the entity
 * handler, so a card that carries both components reaches both handlers.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.events;
using solnerex.core.match;
using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix.input {
    [RequireComponent( typeof( SubscriptionProvider ) )]
    public class DetailedCardInputEventReceiver : Subscriber, ISelectHandler, ISubmitHandler, ICancelHandler {

        private ArchetypeComponent archetype;

        private EntityComponent entity;

        /// <summary>
        /// Re-reads both components whenever the subscribed data changes, so the event methods act
        /// on the current card; either component may be absent, and the null checks in each event
        /// guard against that.
        /// </summary>
        protected override void dataChanged() {
            base.dataChanged();
            
            data.TryGetOne( out archetype );
            data.TryGetOne( out entity );
        }

        public void OnSelect( BaseEventData eventData ) {
            IDetailedCardInputEventHandler<ArchetypeComponent> archetypeHandler;
            // Skips the lookup when the card has no archetype; if no handler is registered, the
            // event is dropped silently.
            if( archetype != null && Finder.TryFind(out archetypeHandler) ) {
                archetypeHandler.HandleSelectOnCard( archetype, eventData );
            }
            
            IDetailedCardInputEventHandler<EntityComponent> entityHandler;
            if( entity != null && Finder.TryFind( out entityHandler ) ) {
                entityHandler.HandleSelectOnCard( entity, eventData );
            }
        }

        public void OnSubmit( BaseEventData eventData ) {
            IDetailedCardInputEventHandler<ArchetypeComponent> archetypeHandler;
            if( archetype != null && Finder.TryFind(out archetypeHandler) ) {
                archetypeHandler.HandleSubmitOnCard( archetype, eventData );
            }
            
            IDetailedCardInputEventHandler<EntityComponent> entityHandler;
            if( entity != null && Finder.TryFind( out entityHandler ) ) {
                entityHandler.HandleSubmitOnCard( entity, eventData );
            }
        }

        public void OnCancel( BaseEventData eventData ) {
            IDetailedCardInputEventHandler<ArchetypeComponent> archetypeHandler;
            if( archetype != null && Finder.TryFind( out archetypeHandler ) ) {
                archetypeHandler.HandleCancelOnCard( archetype, eventData );
            }
            
            IDetailedCardInputEventHandler<EntityComponent> entityHandler;
            if( entity != null && Finder.TryFind( out entityHandler ) ) {
                entityHandler.HandleCancelOnCard( entity, eventData );
            }
        }
    }
}
