/*
 * Passes select, deselect, submit and cancel events on a unit to an ISimpleUnitInputEventHandler
 * found through Finder, handing over the EntityComponent model this subscriber holds.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using UnityEngine.EventSystems;

namespace phoenix.input {
    public class SimpleUnitInputEventReceiver : Subscriber<EntityComponent>, ISelectHandler, IDeselectHandler, ISubmitHandler, ICancelHandler {

        public void OnSelect( BaseEventData eventData ) {
            ISimpleUnitInputEventHandler selectHandler;
            
            // The handler is looked up before the model is checked, and nothing happens if no
            // handler is found or the model is null; the other three events follow the same rule.
            if( Finder.TryFind( out selectHandler ) && model != null) {
                selectHandler.HandleSelectOnUnit( model, eventData);
            }
        }

        /// <summary>
        /// Deselect is forwarded here as well, unlike the card receivers, which handle only select,
        /// submit and cancel.
        /// </summary>
        public void OnDeselect( BaseEventData eventData ) {
            ISimpleUnitInputEventHandler selectHandler;
            
            if( Finder.TryFind( out selectHandler ) && model != null) {
                selectHandler.HandleDeselectOnUnit( model, eventData);
            }
        }

        public void OnSubmit( BaseEventData eventData ) {
            ISimpleUnitInputEventHandler selectHandler;
            
            if( Finder.TryFind( out selectHandler ) && model != null) {
                selectHandler.HandleSubmitOnUnit( model, eventData );
            }
        }

        public void OnCancel( BaseEventData eventData ) {
            ISimpleUnitInputEventHandler selectHandler;
            
            if( Finder.TryFind( out selectHandler ) && model != null) {
                selectHandler.HandleCancelOnUnit( model, eventData );
            }
        }
    }
}
