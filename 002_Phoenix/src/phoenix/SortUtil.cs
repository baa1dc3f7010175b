using System;
using System.Linq;
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.ids;
using solnerex.core.match;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.match;

namespace phoenix
{
	public static class SortUtil
	{
		/// <summary>
		/// Power cards and unintroduced entities sort first (key false). Introduced non-Power
		/// entities come after them (key true), and ties are broken by EntityID. A null CardType
		/// counts as non-Power.
		/// </summary>
		public static IEnumerable<EntityComponent> SortManaToLeft( this IEnumerable<EntityComponent> list )
		{
			return list.OrderBy( x => x.Introduced && ( x.Composition.GetOne<CardTypeData>().CardType ?? CardTypes.Invalid ) != CardTypes.Power )
			           .ThenBy( x => x.EntityID );
		}

		public static int SortManaToLeftEntities( EntityComponent a, EntityComponent b )
		{
			return SortManaToLeft( a.Composition, b.Composition );
		}

		public static int SortManaToLeftArchetypes( ArchetypeComponent a, ArchetypeComponent b )
		{
			return SortManaToLeft( a.Composition, b.Composition );
		}

		/// <summary>
		/// Nulls sort last and Power comes before non-Power, with everything else decided by id. If
		/// either side lacks CardTypeData, only the ids are compared.
		/// </summary>
		public static int SortManaToLeft( DataComposition a, DataComposition b )
		{
			int res = 0;

			// Handle case with both null
			if( a == null )
			{
				if( b == null )
					res = 0;
				else
					res = 1;
			}
			else
			{
				// Other is always "less" if null
				if( b == null )
				{
					res = -1;
				}
				else
				{
					// Both were set, go with card types
					CardTypeData at;
					CardTypeData bt;
					if( a.TryGetOne( out at ) && b.TryGetOne( out bt ) )
					{
						if( at.CardType == CardTypes.Power && bt.CardType == CardTypes.Power )
						{
							res = compareID( a, b );
						}
						else if( at.CardType == CardTypes.Power )
						{
							res = -1;
						}
						else if( bt.CardType == CardTypes.Power )
						{
							res = 1;
						}
						else
						{
							res = compareID( a, b );
						}
					}
					else
					{
						res = compareID( a, b );
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Entity ids take precedence over archetype ids. When neither pair is present on both
		/// sides, the result is 0 and the two count as equal.
		/// </summary>
		private static int compareID( DataComposition a, DataComposition b )
		{
			int res = 0;

			// Try comparing entity ids
			EntityComponent aec;
			EntityComponent bec;
			if( a.TryGetOne( out aec ) && b.TryGetOne( out bec ) )
			{
				res = aec.EntityID.CompareTo( bec.EntityID );
			}
			else
			{
				// Try comparing archetype ids
				ArchetypeComponent aac;
				ArchetypeComponent bac;
				if( a.TryGetOne( out aac ) && b.TryGetOne( out bac ) )
				{
					res = aac.ArchetypeID.CompareTo( bac.ArchetypeID );
				}
			}

			return res;
		}

		/// <summary>
		/// Flying always comes first. Other keywords compare by name with String.Compare, which is
		/// culture-sensitive.
		/// </summary>
		public static int SortKeywordsFlyingThenAlphabetical( Keywords a, Keywords b )
		{
			int res = 0;

			if( a == Keywords.Flying )
			{
				if( b == Keywords.Flying )
					res = 0;
				else
					res = -1;
			}
			else if( b == Keywords.Flying )
			{
				res = +1;
			}
			else
			{
				res = String.Compare( a.GetName(), b.GetName() );
			}

			return res;
		}

		// Sorting by mana first and then by cost
		public static int SortByCostManaAlphabetical( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			int res = 0;

			// Sort by Mana First
			res = SortByManaAdvancedToSimple( a.CardTypeData, b.CardTypeData );
			if( res != 0 )
				return res;

			// Then by Cost
			res = SortByCost( a.CardCostData, b.CardCostData );
			if( res != 0 )
				return res;


			return SortByNameAlphabetical( a.NameData, b.NameData );
		}

		// The exact sorting used in CollectionUI
		public static int SortCardsForCollectionView( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			int res = 0;

			// Without this reference check, comparing a pinned card with itself would return -1.
			if( a == b )
				return 0;

			// Two archetypes are pinned ahead of all colour ordering: seekPower first, then
			// seekPowerPremium.
			if( a.ArchetypeID.IdEquals( seekPower ) )
				return -1;
			else if( b.ArchetypeID.IdEquals( seekPower ) )
				return 1;

			if( a.ArchetypeID.IdEquals( seekPowerPremium ) )
				return b.ArchetypeID.IdEquals( seekPower ) ? 1 : -1;
			else if( b.ArchetypeID.IdEquals( seekPowerPremium ) )
				return a.ArchetypeID.IdEquals( seekPower ) ? -1 : 1;

			res = SortByCardColors( a.CardColorsData, b.CardColorsData );
			if( res != 0 )
				return res;

			res = SortByManaThenCost( a, b );
			if( res != 0 )
				return res;

			res = SortByNameAlphabetical( a.NameData, b.NameData );
			if( res != 0 )
				return res;

			// false compares below true, so the non-premium copy comes before the premium one.
			res = a.CardTypeData.IsPremium.CompareTo( b.CardTypeData.IsPremium );
			return res;
		}

		// Used by CardPreview and GrayWell
		public static int SortCardsForRewardPreviewView(
			PhoenixCardArchetype a,
			PhoenixCardArchetype b )
		{
			// The rarity comparison is negated, so higher rarity comes first. Equal rarities fall
			// back to collection order.
			int res = SortByReverseRarity( a, b );
			if( res != 0 )
				return res;

			return SortCardsForCollectionView( a, b );
		}

		// The actual sorting done for deck lists (both complex deck editor and node deck editor)
		public static int SortCardsForDeckList( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			int res = 0;

			// Colour decides the order only between two Power cards. All other pairs go straight
			// to cost.
			if( a.CardTypeData.CardType == CardTypes.Power && b.CardTypeData.CardType == CardTypes.Power )
			{
				res = SortByCardColors( a.CardColorsData, b.CardColorsData );
				if( res != 0 )
					return res;
			}

			res = SortByCostThenMana( a, b );
			if( res != 0 )
				return res;

			res = SortByNameAlphabetical( a.NameData, b.NameData );
			if( res != 0 )
				return res;

			res = a.CardTypeData.IsPremium.CompareTo( b.CardTypeData.IsPremium );
			return res;
		}

		// Sorting by cost first and then by mana
		public static int SortByCostAlphabetical( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			int res = SortByCostThenMana( a, b );
			if( res != 0 )
				return res;

			return SortByNameAlphabetical( a.NameData, b.NameData );
		}

		// Complete sorting by mana and then by cost
		static int SortByManaThenCost( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			int res = SortByManaAdvancedToSimple( a.CardTypeData, b.CardTypeData );
			if( res != 0 )
				return res;

			return SortByCost( a.CardCostData, b.CardCostData );
		}

		// Complete sorting by cost and then by mana
		static int SortByCostThenMana( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			// Before even costs is mana (when mana is designed to have no cost)
			int res = a.CardTypeData.IsMana.CompareTo( b.CardTypeData.IsMana );
			// IsMana false compares below true, so non-mana cards precede mana cards at this step.
			if( res != 0 )
				return res;

			// This is reached only when both cards are mana or both are not. The order is then
			// free, advanced, other.
			res = SortByManaAdvancedToSimple( a.CardTypeData, b.CardTypeData );
			if( res != 0 )
				return res;

			return SortByCost( a.CardCostData, b.CardCostData );
		}

		static int SortByDeckInteractedCount( DeckComponent a, DeckComponent b )
		{
			// A missing count counts as 0, and the most-interacted deck comes first. For example,
			// counts 7 and 3 give 3 - 7 = -4, so the deck with 7 comes first.
			long aInteractedCount = a.GetAttribute<long?>( PhoenixAttributes.DeckInteractedCount ).Value ?? 0;
			long bInteractedCount = b.GetAttribute<long?>( PhoenixAttributes.DeckInteractedCount ).Value ?? 0;
			return (int)( bInteractedCount - aInteractedCount );
		}

		static int SortByNameAlphabetical( NameLookup a, NameLookup b )
		{
			return String.Compare( a.Name, b.Name );
		}

		public static int SortByRarity( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			return SortByRarity( a.CardTypeData, b.CardTypeData );
		}

		public static int SortByReverseRarity( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			return -1 * SortByRarity( a.CardTypeData, b.CardTypeData );
		}

		private static int SortByRarity( CardTypeData a, CardTypeData b )
		{
			// A missing rarity sorts before any set rarity in ascending order, and last in
			// SortByReverseRarity.
			if( !a.Rarity.HasValue )
				return -1;
			if( !b.Rarity.HasValue )
				return 1;

			return a.Rarity.Value.CompareTo( b.Rarity.Value );
		}

		/// <summary>
		/// Fewer colours come first, and neutral cards (0 colours) come last. For example, 1 colour
		/// &lt; 2 colours &lt; 0 colours. Equal counts above 2 compare as equal.
		/// </summary>
		public static int SortByCardColors( ColorsData a, ColorsData b )
		{
			int aCount = a.Count;
			int bCount = b.Count;

			if( aCount != bCount )
			{
				if( aCount == 0 )
					return +1;
				else if( bCount == 0 )
					return -1;

				return aCount.CompareTo( bCount );
			}

			// Neutral cards are always sorted to be last.
			if( aCount == 0 )
				return 0;

			// Both have equal number of colors
			switch( aCount )
			{
				case 1:
					return SortBySingleColor( a.First(), b.First() );

				case 2:
					return getDualColorSortingValue( a.Second().Value, a.First(), b.Second().Value, b.First() );
			}

			return 0;
		}

		public static int SortByCost( CardCostData a, CardCostData b )
		{
			return getCardCostSortValue( a ).CompareTo( getCardCostSortValue( b ) );
		}

		public static int SortByModifications( PhoenixCardArchetype a, PhoenixCardArchetype b )
		{
			return getModificationsSortValue( a ).CompareTo( getModificationsSortValue( b ) );
		}

		public static int SortByType( CardTypeData a, CardTypeData b )
		{
			// The comparison is ascending, so Power (5) sorts last and Invalid or unknown types
			// (0) sort first.
			return getCardTypeSortValue( a.CardType ?? CardTypes.Invalid ).CompareTo( getCardTypeSortValue( b.CardType ?? CardTypes.Invalid ) );
		}

		public static int SortByManaAdvancedToSimple( CardTypeData a, CardTypeData b )
		{
			return getManaTypeSortValue( a ).CompareTo( getManaTypeSortValue( b ) );
		}

		public static int SortBySingleColor( Colors a, Colors b )
		{
			return getColorSortingValue( a ).CompareTo( getColorSortingValue( b ) );
		}

		/// <summary>
		/// Returns only 0 or 1. It is 1 when any of the health, strength or cost states is nonzero.
		/// </summary>
		private static int getModificationsSortValue( PhoenixCardArchetype card )
		{
			AttributeColorer.State healthState = card.CardStatsData.HealthModifiedState;
			AttributeColorer.State strengthState = card.CardStatsData.StrengthModifiedState;
			AttributeColorer.State costState = card.CardCostData.CostModifiedState;

			// Sort such that this card type is below up values but above down values
			if( healthState != 0 || strengthState != 0 || costState != 0 )
				return 1;
			return 0;
		}

		private static int getCardTypeSortValue( CardTypes type )
		{
			switch( type )
			{
				case CardTypes.Power: return 5;
				case CardTypes.Unit: return 4;
				case CardTypes.Spell: return 3;
				case CardTypes.Item: return 2;
				case CardTypes.Avatar:
				case CardTypes.DeckImage: return 1;
				default: return 0;

			}
		}

		private static int getManaTypeSortValue( CardTypeData cardType )
		{
			// Advanced mana has lowest value so it's first
			// Simple mana has highest value so it's last
			if( cardType.IsFreeMana )
				return 0;
			// Free mana is tested first, so a card flagged as both free and advanced gets 0.
			if( cardType.IsAdvancedMana )
				return 1;
			return 2;
		}

		/// <summary>
		/// SortCardsForCollectionView compares against these with IdEquals to pin the two
		/// archetypes to the front.
		/// </summary>
		private static readonly ArchetypeID seekPower = new ArchetypeID( "f5bdeca3-2926-4de1-b92d-768960023e70" );
		private static readonly ArchetypeID seekPowerPremium = new ArchetypeID( "f2bb760c-ed51-4332-b903-27994e3474b3" );

		// Sorting for cost
		// Values of dynamic costs increased by one so that variable cost cards would be after minimum cost blue cards
		// but still before maximum cost green cards
		private static int getCardCostSortValue( CardCostData costData )
		{
			// Only zero-cost cards with a dynamic cost are lifted. A dynamic cost with Cost 3
			// still sorts as 3.
			if( !String.IsNullOrEmpty( costData.DynamicCost ) &&
			    costData.Cost == 0 )
			{
				return 1;
			}

			return costData.Cost;
		}

		// Color sorting just goes in the order of the colors wheel
		private static int getColorSortingValue( Colors color )
		{
			// The enum's numeric value is the wheel position. Reordering Colors changes this order
			// and the five-step wheel arithmetic below.
			return (int)color;
		}

		// Dual colours are sorted to go in order of the colour wheel, with the stronger of 2 colors being the most important
		private static int getDualColorSortingValue(
			Colors aColor1,
			Colors aColor2,
			Colors bColor1,
			Colors bColor2 )
		{
			Colors aStrong, aWeak;
			getStrongerColorForSorting( aColor1, aColor2, out aStrong, out aWeak );

			Colors bStrong, bWeak;
			getStrongerColorForSorting( bColor1, bColor2, out bStrong, out bWeak );

			int firstCompare = SortBySingleColor( aStrong, bStrong );
			if( firstCompare != 0 )
				return firstCompare;

			return SortBySingleColor( aWeak, bWeak );
		}

		// Picks the stronger color of the colors so sorting can be done by that
		private static void getStrongerColorForSorting( Colors colorX, Colors colorY, out Colors strongColor, out Colors weakColor )
		{
			// delta is a modulo value between 0 and 4
			// 0 is same, 1 and 2 is X is stronger, 3 and 4 is Y is stronger
			uint delta = getColorsWheelDelta( colorX, colorY );
			// For example, X=0 and Y=2 give delta 2, so X is stronger. X=0 and Y=3 give delta 3,
			// so Y is stronger. Equal colours give 0 and keep X as the strong colour.
			if( delta <= 2 )
			{
				strongColor = colorX;
				weakColor = colorY;
			}
			else
			{
				strongColor = colorY;
				weakColor = colorX;
			}
		}

		// Calculates the distance from X to Y on the cards colors wheel
		// ie, differences of colors is basically a modulo value. You can but Y is a lot "bigger" number than X but still
		// be in a sense next to it, since Green comes after White in the wheel
		private static uint getColorsWheelDelta( Colors colorX, Colors colorY )
		{
			// Adding 5 assumes exactly five wheel values, 0 to 4. A positive delta is not reduced.
			// For example, X=4 and Y=1 give -3, which becomes 2.
			int delta = (int)colorY - (int)colorX;
			while( delta < 0 )
			{
				delta += 5;
			}
			// Cast is ok here, negative numbers removed
			return (uint)delta;
		}
	}
}
