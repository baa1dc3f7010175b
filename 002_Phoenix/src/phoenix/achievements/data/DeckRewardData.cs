/*
 * Holds the theme deck reward attributes of an achievement as a data component: a localized name,
 * an archetype ID, an image URL and colors. A null name value means the reward is absent, and the
 * quest list uses that test to choose which renderer prefab to build.
 */
using solnerex.core.achievements;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.localization;
using phoenix.enums;
using phoenix.util;

namespace phoenix.achievements.data
{
	public sealed class DeckRewardData : DataComponent
	{
		public readonly IAttribute<LocalizableText> DeckName;
		public readonly IAttribute<ArchetypeID> ArchID;
		public readonly IAttribute<string> ImageUrl;
		public readonly IAttribute<Colors[]> Colors;

		public DeckRewardData(IAttribute<LocalizableText> deckName, IAttribute<ArchetypeID> archID, IAttribute<string> imageUrl, IAttribute<Colors[]> colors)
		{
			DeckName = deckName;
			ArchID = archID;
			ImageUrl = imageUrl;
			Colors = colors;
		}

		public bool HasThemeDeckReward
		{
			get { return DeckName.Value != null; }
		}

		public override string ToString()
		{
			return string.Format
			(
				"DeckRewardData:\n  {0}\n  {1}\n  {2}]",
				DeckName.Value,
				ArchID.Value,
				ImageUrl.Value
			);
		}
	}
}
