/*
 * Exposes when the next theme deck is granted and which achievement it uses, reading the
 * attributes again on each access.
 */
using solnerex.core.achievements;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using System;
using solnerex.core.wargServer;

namespace phoenix.data
{
	public class ThemeDeckData : DataComponent
	{
		private readonly IAttribute<long?> previousGrantAttribute;
		private readonly TimeSpan nextGrantTimespan;
		private readonly IAttribute<AchievementID> nextThemeDeckAchievementID;

		public ThemeDeckData(IAttribute<long?> previousGrantAttribute, TimeSpan nextGrantTimespan, IAttribute<AchievementID> nextThemeDeckAchievementID)
		{
			this.previousGrantAttribute = previousGrantAttribute;
			this.nextGrantTimespan = nextGrantTimespan;
			this.nextThemeDeckAchievementID = nextThemeDeckAchievementID;
		}

		/// <summary>
		/// With no previous grant this is time zero; otherwise it is the previous grant plus the
		/// span, e.g. a grant at 1000 ms with a one-hour span gives 1000 ms plus one hour.
		/// </summary>
		public WargTime NextThemeDeckGrantTime => previousGrantAttribute.Value != null ? WargTime.FromMilliseconds(previousGrantAttribute.Value.Value) + nextGrantTimespan : WargTime.FromMilliseconds(0);
		public AchievementID NextThemeDeckAchievementID => nextThemeDeckAchievementID.Value;
	}
}
