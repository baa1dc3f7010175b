using solnerex.core.archetypes;
using solnerex.core.data.composition;

using phoenix.data;
using phoenix.data.Cards;

using UnityEngine;

namespace phoenix.data.draft
{
	/// <summary>
	/// Data that reports back the various statistics of the deck of <see cref="DraftData"/> in <see cref="Area"/>.
	/// </summary>
	public class DraftDeckStatsData : DataComponent, IVersionedModel
	{
		public ArchetypeSourceData.Sources Area = ArchetypeSourceData.Sources.Deck;

		private Archetypes archetypes; // Cache archetypes to avoid looking it up frequently.

		private DraftData _draftData;

		// The model version that the current cached data was synced with.
		private ulong _cachedVersion;

		private readonly VersionedMap<Cost, int> counts = new VersionedMap<Cost, int>();

		/// <param name="draftData"> The DraftData that we're going to track stats for. </param>
		public DraftDeckStatsData(DraftData draftData)
		{
			_draftData = draftData;
		}

		public ulong Version { get { return _draftData.Version; } }

		private void updateCounts()
		{
			// Counts are rebuilt only when the DraftData version changes since the last count.
			if(_cachedVersion == Version) { return; }
			_cachedVersion = Version;

			// Archetypes are looked up once, on the first recount.
			if(archetypes == null) { archetypes = Archetypes.Find(); }

			// Wipe out our existing numbers.
			counts.Clear();
			foreach(var id in _draftData.GetItems(Area))
			{
				var data = archetypes.All[id].GetOne<CardCostData>();
				var cost = getCost(data.Cost);
				if(!counts.ContainsKey(cost))
				{
					counts.Add(cost, 0);
				}
				counts[getCost(data.Cost)]++;
			}
		}

		/// <param name="cost">The cost requested.</param>
		/// <returns> The ratio of cards in the draft requested compared to the other card costs in the draft. </returns>
		public float GetCostRatio(Cost cost)
		{
			updateCounts();

			// Try to get the count for the requested cost, 0 if it doesn't exist.
			var count = counts.ContainsKey(cost) ? counts[cost] : 0;

			// The count of the most distributed cost, at minimum 10.
			var maxCount = Mathf.Max(10f, _draftData.HighestCostCount());

			// Compare the number of cards of the requested cost, to the draft's maximum distribution.
			return count / maxCount;
		}

		private Cost getCost(int value)
		{
			// Values of 7 and above, and any value outside 0 to 6, fall into SevenPlus.
			var cost = Cost.SevenPlus;
			switch(value)
			{
				case 0:
					cost = Cost.Zero;
					break;

				case 1:
					cost = Cost.One;
					break;

				case 2:
					cost = Cost.Two;
					break;

				case 3:
					cost = Cost.Three;
					break;

				case 4:
					cost = Cost.Four;
					break;

				case 5:
					cost = Cost.Five;
					break;

				case 6:
					cost = Cost.Six;
					break;
			}
			return cost;
		}
	}
}
