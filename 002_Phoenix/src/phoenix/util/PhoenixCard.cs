/*
 * Wraps a card's DataComposition and keeps references to its data components as readonly fields.
 * Twelve components are read with GetOne. The entity, archetype, arch-ID and in-play components
 * are read with TryGetOne, and these four may be null. Any exception during the reads is logged
 * together with the composition and then rethrown, so construction fails and no partly filled card
 * is returned.
 */
using solnerex.core.archetypes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.data.Cards;
using phoenix.match;
using CommerceData = phoenix.commerce.commands.SingleCommerceData;
using UnityEngine;

namespace phoenix.util
{
	public class PhoenixCard
	{
		public readonly DataComposition Composition;
		public readonly HealthData HealthData;
		public readonly StrengthData StrengthData;
		public readonly CardCostData CardCostData;
		public readonly CardTypeData CardTypeData;
		public readonly CardColorsData CardColorsData;
		public readonly CardStatusData CardStatusData;
		public readonly ImageData ImageData;
		public readonly ArmorData ArmorData;
		public readonly CommerceData CommerceData;
		public readonly NameData NameData;
		public readonly CardTextLookup CardTextLookup;
		public readonly ColorsData ColorsData;
		public readonly EntityComponent EntityComponent;
		public readonly ArchetypeComponent ArchetypeComponent;
		public readonly EntityInPlayData EntityInPlayData;
		public readonly ArchIdData EntityArchID;
		
		
		public PhoenixCard(DataComposition composition)
		{
			Composition = composition;

			try
			{
				HealthData = composition.GetOne<HealthData>();
				StrengthData = composition.GetOne<StrengthData>();
				CardCostData = composition.GetOne<CardCostData>();
				CardTypeData = composition.GetOne<CardTypeData>();
				CardColorsData = composition.GetOne<CardColorsData>();
				CardStatusData = composition.GetOne<CardStatusData>();
				ImageData = composition.GetOne<ImageData>();
				ArmorData = composition.GetOne<ArmorData>();
				CommerceData = composition.GetOne<CommerceData>();
				NameData = composition.GetOne<NameData>();
				CardTextLookup = composition.GetOne<CardTextLookup>();
				ColorsData = composition.GetOne<ColorsData>();
				EntityComponent = composition.TryGetOne<EntityComponent>();
				ArchetypeComponent = composition.TryGetOne<ArchetypeComponent>();
				EntityArchID = composition.TryGetOne<ArchIdData>();
				EntityInPlayData = composition.TryGetOne<EntityInPlayData>();
			}
			catch
			{
				Debug.LogErrorFormat("Could not parse expected attributes from composition {0}.", composition);
				throw;
			}
		}
	}
}
