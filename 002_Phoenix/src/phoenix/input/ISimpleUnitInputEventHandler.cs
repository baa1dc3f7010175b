using solnerex.core.match;
using UnityEngine.EventSystems;

namespace phoenix.input {
    /// The match's handler of what the event system does on a unit (a gamepad's select, submit, cancel): SimpleUnitInputEventReceiver finds it and hands it on.
    public interface ISimpleUnitInputEventHandler {

        void HandleSelectOnUnit( EntityComponent unit, BaseEventData eventData );

        /// <summary>
        /// Units also report losing selection; the card and tile handlers get no deselect call.
        /// </summary>
        void HandleDeselectOnUnit( EntityComponent unit, BaseEventData eventData );

        void HandleSubmitOnUnit( EntityComponent unit, BaseEventData eventData );

        void HandleCancelOnUnit( EntityComponent unit, BaseEventData eventData );
    }
}
