/*
 * Models a draft's card lists: available cards, deck and sideboard, each a versioned list of
 * archetype ids. Deck and sideboard also keep ArchetypeStacks counts that each public add or
 * remove rebuilds from the list. Other code reads the lists, counts and per-area versions, and the
 * deck's cost spread feeds HighestCostCount. Any area other than Collection, Deck or Sideboard
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.ids;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.deckEditor;

namespace phoenix.data.draft
{
	/// <summary>
	/// Two DraftCardData objects are equal when their archetype ids match, and the hash code
	/// follows the id so equal items hash alike.
	/// </summary>
	public class DraftCardData : DataComponent
	{
		public readonly ArchetypeComponent Archetype;

		public DraftCardData(ArchetypeComponent arch)
		{
			Archetype = arch;
		}

		public override bool Equals(object obj)
		{
			var other = obj as DraftCardData;
			if (other != null)
				return other.Archetype.ArchetypeID == Archetype.ArchetypeID;
			return false;
		}

		public override int GetHashCode()
		{
			return Archetype.ArchetypeID.GetHashCode();
		}
	}

	public class DraftData : VersionedDataComponent
	{
		public bool Loaded;
		public int Pack;
		public int Losses;
		/// <summary>
		/// Counts per cost bucket 0 to 7, where bucket 7 holds every cost of 7 or more; MaximumCost
		/// is the number of buckets.
		/// </summary>
		private readonly Dictionary<int, int> costToCount = new Dictionary<int, int>
		{
			{ 0, 0 },
			{ 1, 0 },
			{ 2, 0 },
			{ 3, 0 },
			{ 4, 0 },
			{ 5, 0 },
			{ 6, 0 },
			{ 7, 0 }
		};
		private const int MaximumCost = 8;
		private readonly VersionedList<ArchetypeID> AvailableItems;
		private readonly VersionedList<ArchetypeID> DeckItems;
		private readonly ArchetypeStacks DeckStack;
		private readonly VersionedList<ArchetypeID> SideboardItems;
		private readonly ArchetypeStacks SideboardStack;
		private int _remainingPicks;
		private ArchetypeSourceData.Sources _activeSource = ArchetypeSourceData.Sources.Deck;

		public DraftData()
		{
			AvailableItems = new VersionedList<ArchetypeID>();
			DeckStack = new ArchetypeStacks(ArchetypeSourceData.Sources.Deck, true);
			SideboardStack = new ArchetypeStacks(ArchetypeSourceData.Sources.Sideboard, true);
			DeckItems = new VersionedList<ArchetypeID>();
			SideboardItems = new VersionedList<ArchetypeID>();
		}

		/// <summary>
		/// Adds the deck and sideboard list versions to the component's own, so changes to those
		/// lists show up as a new Version; AvailableItems changes alone do not.
		/// </summary>
		public override ulong Version
		{
			get
			{
				return base.Version + DeckItems.Version + SideboardItems.Version;
			}
		}

		public int RemainingPicks
		{
			get
			{
				return _remainingPicks;
			}
			set
			{
				if (_remainingPicks != value)
				{
					_remainingPicks = value;
					markDirty();
				}
			}
		}

		public ArchetypeSourceData.Sources ActiveSource
		{
			get
			{
				return _activeSource;
			}
			set
			{
				if (_activeSource != value)
				{
					_activeSource = value;
					markDirty();
				}
			}
		}

		/// <summary>
		/// Replaces the area's contents: clear, append each id, then rebuild the stack counts from
		/// the list.
		/// </summary>
		public void AddItems(ArchetypeSourceData.Sources area, IEnumerable<ArchetypeID> ids)
		{
			clear(area);
			foreach (var id in ids)
			{
				addItem(area, id);
			}
			updateStack(area);
		}

		public void AddItem(ArchetypeSourceData.Sources area, ArchetypeID archetype)
		{
			addItem(area, archetype);
			updateStack(area);
		}

		private void addItem(ArchetypeSourceData.Sources area, ArchetypeID archetype)
		{
			GetItems(area).Add(archetype);
			if (area != ArchetypeSourceData.Sources.Collection)
			{
				var stack = GetStack(area);
				stack.AddToCount(archetype, 1);
			}
		}

		/// <summary>
		/// Each RemoveItem call already rebuilds counts after a successful removal, and the rebuild
		/// is repeated once at the end.
		/// </summary>
		public void RemoveItems(ArchetypeSourceData.Sources area, IEnumerable<ArchetypeID> ids)
		{
			foreach (var id in ids)
			{
				RemoveItem(area, id);
			}
			updateStack(area);
		}

		/// <summary>
		/// Removes one occurrence and returns false when the id is absent, in which case counts are
		/// not rebuilt.
		/// </summary>
		public bool RemoveItem(ArchetypeSourceData.Sources area, ArchetypeID archetype)
		{
			var result = removeItem(area, archetype);
			if (result)
			{
				updateStack(area);
			}
			return result;
		}

		private bool removeItem(ArchetypeSourceData.Sources area, ArchetypeID archetype)
		{
			var result = GetItems(area).Remove(archetype);
			if (result && area != ArchetypeSourceData.Sources.Collection)
			{
				var stack = GetStack(area);
				stack.AddToCount(archetype, -1);
			}
			return result;
		}

		/// <summary>
		/// Counts matching ids in the area's list; for a list of A, B, A it returns 2 for A.
		/// </summary>
		public int GetCount(ArchetypeSourceData.Sources area, ArchetypeID archetype)
		{
			return GetItems(area).Count(item => item == archetype);
		}

		public void Clear(ArchetypeSourceData.Sources area)
		{
			clear(area);
		}

		private void clear(ArchetypeSourceData.Sources area)
		{
			GetItems(area).Clear();
			if (area != ArchetypeSourceData.Sources.Collection)
				GetStack(area).Clear();
		}

		/// <summary>
		/// Recounts from the list and overwrites the stack, so a list of A, B, A gives counts A=2
		/// and B=1. Collection has no persistent stack and is skipped.
		/// </summary>
		private void updateStack(ArchetypeSourceData.Sources area)
		{
			if (area != ArchetypeSourceData.Sources.Collection)
			{
				var dict = new Dictionary<ArchetypeID, int>();
				int count = 0;
				foreach (var arch in GetItems(area))
				{
					count = 0;
					dict.TryGetValue(arch, out count);
					dict[arch] = count + 1;
				}

				GetStack(area).SetAllCounts(dict);
			}
		}

		public ArchetypeStacks GetStack(ArchetypeSourceData.Sources area)
		{
			switch (area)
			{
				case ArchetypeSourceData.Sources.Deck:
					return DeckStack;
				// Collection returns a stack newly built from AvailableItems on every call, tagged
				// with the Draft source, so edits to it are not kept.
				case ArchetypeSourceData.Sources.Collection:
				{
					var stack = new ArchetypeStacks(ArchetypeSourceData.Sources.Draft, false);
					foreach (var arch in AvailableItems)
					{
						stack.AddToCount(arch, 1);
					}
					return stack;
				}
				case ArchetypeSourceData.Sources.Sideboard:
					return SideboardStack;
			}
			throw new Exception("Unsupported Draft Area:" + area);
		}

		public IList<ArchetypeID> GetItems(ArchetypeSourceData.Sources area)
		{
			switch (area)
			{
				case ArchetypeSourceData.Sources.Collection:
					return AvailableItems;
				case ArchetypeSourceData.Sources.Deck:
					return DeckItems;
				case ArchetypeSourceData.Sources.Sideboard:
					return SideboardItems;
			}
			throw new Exception("Unsupported Draft Area:" + area);
		}

		/// <summary>
		/// Resets the buckets, adds each non-Power deck stack's count to its cost bucket (costs
		/// above 7 go to bucket 7), and returns the largest bucket. Three cost-2 cards and one
		/// cost-9 card give buckets 2=3 and 7=1, so the result is 3.
		/// </summary>
		public float HighestCostCount()
		{
			float highest = 0;
			for (int i = 0; i < MaximumCost; i++)
			{
				costToCount[i] = 0;
			}

			foreach (var stack in DeckStack.Stacks)
			{
				var cardType = stack.Archetype.CardTypeData;
				if (cardType.CardType != CardTypes.Power)
				{
					var cardCost = stack.Archetype.CardCostData;
					int cost = cardCost.Cost;
					if (cost >= 7)
						cost = 7;
					costToCount[cost] += stack.Count;
				}
			}

			foreach (var pair in costToCount)
			{
				if (highest < pair.Value)
				{
					highest = pair.Value;
				}
			}
			return highest;
		}

		public ulong GetAreaVersion(ArchetypeSourceData.Sources area)
		{
			switch (area)
			{
				case ArchetypeSourceData.Sources.Collection:
					return AvailableItems.Version;
				case ArchetypeSourceData.Sources.Deck:
					return DeckItems.Version;
				case ArchetypeSourceData.Sources.Sideboard:
					return SideboardItems.Version;
				default:
					throw new Exception("Unsupported Draft Area:" + area);
			}
		}
	}
}
