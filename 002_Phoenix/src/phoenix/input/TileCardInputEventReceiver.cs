/*
 * Forwards submit and cancel on a tile's ArchetypeComponent model to an ITileCardInputEventHandler
 * found through Finder; select is not handled.
 */
using solnerex.core;
using solnerex.core.commands;
using UnityEngine.EventSystems;
using solnerex.core.archetypes;

namespace phoenix.input {
	public class TileCardInputEventReceiver : Subscriber<ArchetypeComponent>, ISubmitHandler, ICancelHandler {
		
		public void OnSubmit( BaseEventData eventData ) {
			ITileCardInputEventHandler selectHandler;
			
			// If no handler is found or the model is null, the event is ignored.
			if( Finder.TryFind( out selectHandler ) && model != null) {
				selectHandler.HandleSubmitOnTile( model, eventData );
			}
		}
		
		public void OnCancel( BaseEventData eventData ) {
			ITileCardInputEventHandler selectHandler;
			
			if( Finder.TryFind( out selectHandler ) && model != null) {
				selectHandler.HandleCancelOnTile( model, eventData );
			}
		}
	}
}
