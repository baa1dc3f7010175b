/*
 * Listens for OnMozStarted on the sibling PhoenixMozContentController. It passes the archetype ID
 * of the card in that event to LocalCollectionViewState as a zoom on a collection card.
 */
using UnityEngine;
using solnerex.core.archetypes;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match.commands;
using phoenix.deckEditor;
using phoenix.UI.MOZ;
using phoenix.command;
using phoenix.commerce.external;

namespace phoenix
{
	[RequireComponent(typeof(PhoenixMozContentController))]
	public class ReportMozForLocalCollectionView : MonoBehaviour
	{
		/// <summary>
		/// Looked up with GetComponent on every access; RequireComponent keeps the component
		/// present on this object.
		/// </summary>
		public PhoenixMozContentController PhoenixMozContentController {
			get {
				return GetComponent<PhoenixMozContentController>();
			}
		}
		
		private void Start()
		{
			this.PhoenixMozContentController.OnMozStarted.AddListener( onMozStarted );
		}

		private void OnDestroy()
		{
			// Checked because the controller may already be gone while this object is being torn
			// down.
			if( this.PhoenixMozContentController != null )
			{
				this.PhoenixMozContentController.OnMozStarted.RemoveListener( onMozStarted );
			}
		}

		private void onMozStarted( DataComposition dataComp )
		{
			var archID = idOf( dataComp );
			LocalCollectionViewState.Instance.Event_OnPlayerZoomsCollectionCard( archID );
		}
		
		/// <summary>
		/// Uses the stack's archetype when the composition holds an ArchetypeStack, and otherwise
		/// falls back to its ArchetypeComponent.
		/// </summary>
		private static ArchetypeID idOf( DataComposition data )
		{
			ArchetypeStack stack;
			if( data.TryGetOne( out stack ) )
			{
				return stack.Archetype.ArchetypeID;
			}
			
			return data.GetOne<ArchetypeComponent>().ArchetypeID;
		}
	}
}
