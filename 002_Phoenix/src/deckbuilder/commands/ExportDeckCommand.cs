/*
 * Turns deck piles into a plain-text deck list and stores it in ExportString once execute has run.
 * The cards dictionary maps a pile name to archetype copy counts, and only "GeneralPile" and
 * "SideboardPile" are read. The data dictionary supplies the card objects used for sorting. For
 * each pile, appendFromPile sorts the known cards and looks up each one's set number, card number
 * and name in the archetype registry. Archetypes that share a set and card number are merged into
 * one count, and each merged entry becomes a line such as "3 Name (Set1 #5)".
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data;
using phoenix;
using phoenix.data;
using phoenix.data.Cards;
using UnityEngine;

namespace deckbuilder.commands
{
	/// <summary>
	/// Identifies a printed card by set and card number, so different archetypes with the same
	/// printing share one dictionary key. CompareTo orders by set first and then by card number, so
	/// (1,9) sorts before (2,1).
	/// </summary>
	public struct CardExportKey : System.IEquatable<CardExportKey>, System.IComparable<CardExportKey>
	{
		public readonly int SetNumber;
		public readonly int CardNumber;

		public CardExportKey( int setNumber, int cardNumber )
		{
			this.SetNumber = setNumber;
			this.CardNumber = cardNumber;
		}

		public bool Equals( CardExportKey other )
		{
			return this.SetNumber == other.SetNumber && this.CardNumber == other.CardNumber;
		}

		public int CompareTo( CardExportKey other )
		{
			int setNumberCompare = this.SetNumber.CompareTo( other.SetNumber );
			if( setNumberCompare != 0 )
			{
				return setNumberCompare;
			}
			return this.CardNumber.CompareTo( other.CardNumber );
		}
	}
	
	public class ExportDeckCommand : Command
	{
		/// <summary>
		/// Maps a pile name to archetype ID and copy count.
		/// </summary>
		private readonly IDictionary<string, IDictionary<ArchetypeID, int>> cards;
		private readonly IDictionary<ArchetypeID, PhoenixCardArchetype> data;

		public ExportDeckCommand( IDictionary<string, IDictionary<ArchetypeID, int>> cards, IDictionary<ArchetypeID, PhoenixCardArchetype> data )
		{
			this.cards = cards;
			this.data = data;
		}

		public string ExportString
		{
			get;
			private set;
		}
		
		protected override IEnumerator execute()
		{
			var decklist = new StringBuilder();
			
			IDictionary<ArchetypeID, int> pile;
			if ( cards.TryGetValue( "GeneralPile", out pile ) )
			{
				appendFromPile( decklist, pile );
			}

			IDictionary<ArchetypeID, int> sideboardPile;
			if( cards.TryGetValue( "SideboardPile", out sideboardPile ) &&
				sideboardPile.Count > 0 )
			{
				// The separator starts with a newline, so it sits on its own line. If the general
				// pile wrote nothing, the output begins with a blank line.
				decklist.AppendFormat( "{0}----------------------------------------", System.Environment.NewLine );
				appendFromPile( decklist, sideboardPile );
			}
			
			ExportString = decklist.ToString();
			yield break;
		}
		
		private void appendFromPile( StringBuilder sb, IDictionary<ArchetypeID, int> pile )
		{
			var archetypes = Archetypes.Find();

			// Sums counts per printing. For example, two archetypes that are both Set 1 #5, with
			// counts 2 and 1, become one entry of 3.
			var consolidatedCards = new Dictionary<CardExportKey, int>();
			var cardNameLookup = new Dictionary<CardExportKey, string>();

			var extractedCards = new List<PhoenixCardArchetype>( pile.Count );
			foreach ( var kvp in pile )
			{
				PhoenixCardArchetype card;
				if ( this.data.TryGetValue( kvp.Key, out card ) )
				{
					extractedCards.Add( card );
				}
			}
			// Only cards found in data reach this list, so IDs missing from data are dropped
			// without a warning.
			extractedCards.Sort( SortUtil.SortCardsForDeckList);
			foreach ( var sortedCard in extractedCards )
			{
				var archetypeID = sortedCard.ArchetypeID;
				var count = pile[archetypeID];
				ArchetypeComponent archetypeData;
				if ( archetypes.All.TryGetValue( archetypeID, out archetypeData ) )
				{
					CardTypeData cardType;
					if ( !archetypeData.TryGetOne( out cardType) )
					{
						Debug.LogWarningFormat( "Unable to find CardTypeData for ArchetypeID {0}, ignoring card", archetypeData.ArchetypeID );
						continue;
					}
					// A negative set or card number is treated as missing, and the card is left
					// out of the export.
					if ( cardType.SetNumber < 0 || cardType.CardNumber < 0 )
					{
						Debug.LogWarningFormat( "ArchetypeID {0} Set {1} #{2} is missing card or set number, ignoring", archetypeData.ArchetypeID, cardType.SetNumber, cardType.CardNumber );
						continue;
					}
					
					var exportKey = new CardExportKey( cardType.SetNumber, cardType.CardNumber );
					int consolidatedCount;
					consolidatedCards.TryGetValue( exportKey, out consolidatedCount );
					consolidatedCards[exportKey] = consolidatedCount + count;

					// The name comes from the first archetype processed for a key, or "???" if
					// that archetype has no NameData.
					if ( ! cardNameLookup.ContainsKey( exportKey ) )
					{
						NameData nameData;
						if ( archetypeData.TryGetOne( out nameData ) )
						{
							cardNameLookup.Add( exportKey, nameData.Value.DisplayText );
						}
						else
						{
							Debug.LogWarningFormat( "Unable to get NameData for ArchetypeID {0}, using ??? for export name", archetypeID );
							cardNameLookup.Add( exportKey, "???" );
						}
					}
				}
				else
				{
					Debug.LogWarningFormat( "Unknown ArchetypeID {0}, ignoring card", archetypeID );
				}
			}
			foreach ( var kvp in consolidatedCards )
			{
				// Entries whose total is zero or below are not written.
				if ( kvp.Value > 0 )
				{
					// A newline is added only between entries, so the first line of the whole
					// export has none in front of it.
					if ( sb.Length > 0 )
					{
						sb.Append( System.Environment.NewLine );
					}
					sb.AppendFormat( "{0} {1} (Set{2} #{3})", kvp.Value, cardNameLookup[kvp.Key], kvp.Key.SetNumber, kvp.Key.CardNumber );
				}
			}
		}
	}
}
