using solnerex.core.archetypes;
using UnityEngine.EventSystems;

namespace phoenix.input {
    /// The screen's handler of what the event system does on a card's tile (a list's row): TileCardInputEventReceiver finds it and hands it on.
    public interface ITileCardInputEventHandler {

        /// <summary>
        /// Tiles get only submit and cancel; selecting a tile reaches no handler.
        /// </summary>
        void HandleSubmitOnTile( ArchetypeComponent archetype, BaseEventData eventData );

        void HandleCancelOnTile( ArchetypeComponent archetype, BaseEventData eventData );
    }
}
