/*
 * Item list area for card archetype tiles. It takes its item list provider from a component on the
 * same object, and treats a tile as matching data when the tile's subscribed ArchetypeComponent
 * has the same archetype ID.
 */
using UnityEngine;
using UnityEngine.UI;


using solnerex.core.archetypes;
using solnerex.core.data.composition;

using phoenix.data;

namespace phoenix.UI.itemlist{
	[RequireComponent(typeof(ISelectableItemListProvider<ArchetypeComponent>))]
	public class CardTileItemListArea : SelectableItemListArea<PhoenixCardArchetype> {

		ISelectableItemListProvider<PhoenixCardArchetype> cachedItemListProvider;
		protected override ISelectableItemListProvider<PhoenixCardArchetype> itemListProvider { get { return cachedItemListProvider; } }
		
		/// <summary>
		/// The provider is cached here, so itemListProvider is null until Start has run.
		/// </summary>
		void Start(){
			cachedItemListProvider = this.GetMonoInterfaceOrThrow<ISelectableItemListProvider<PhoenixCardArchetype>>();
		}

		/// <summary>
		/// A tile with no SubscriptionProvider, or with no ArchetypeComponent in its data, never
		/// matches.
		/// </summary>
		protected override bool selectableMatchesData(Selectable selectable, PhoenixCardArchetype data) {
			var provider = selectable.GetComponent<SubscriptionProvider>();
			if(provider == null) {
				return false;
			}
			var cardArchetypeComponent = provider.Data.TryGetOne<ArchetypeComponent>();
			if(cardArchetypeComponent == null) {
				return false;
			}
			return cardArchetypeComponent.ArchetypeID == data.ArchetypeID;
		}
		
	}
}
