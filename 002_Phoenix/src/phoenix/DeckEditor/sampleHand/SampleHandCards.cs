/*
 * Copies each sample hand card into its card slot, assigning only when the ID differs so unchanged
 * slots are left alone. The slot list must be at least as long as the hand.
 */
using System.Collections.Generic;
using solnerex.core.ids;

namespace phoenix.DeckEditor.sampleHand
{
	class SampleHandCards : SampleHandSubscriber
	{
		[UnityEngine.SerializeField]
		List<data.DeckEditor.render.ArchetypeRequester> cards;

		protected override void dirtyUpdate()
		{
			for (int i = 0; i < Model.Archetypes.Count; i++)
			{
				var archetype = ((data.PhoenixArchetype)Model.Archetypes[i]).FullClone().GetOne<solnerex.core.archetypes.ArchetypeComponent>();
				
				var card = cards[i];
				if (card.Archetype == null || card.Archetype.ArchetypeID != archetype.ArchetypeID)
				{
					card.Archetype = archetype;
				}
			}
		}
	}
}
