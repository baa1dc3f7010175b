using UnityEngine.EventSystems;

namespace phoenix.input {
    /// The screen's handler of what the event system does on a card (an archetype or an entity): DetailedCardInputEventReceiver finds it and hands it on.
    public interface IDetailedCardInputEventHandler<T> {

        /// <summary>
        /// card is never null here, because DetailedCardInputEventReceiver checks it before
        /// calling.
        /// </summary>
        void HandleSelectOnCard( T card, BaseEventData eventData );

        void HandleSubmitOnCard( T card, BaseEventData eventData );

        void HandleCancelOnCard( T card, BaseEventData eventData );
    }
}
