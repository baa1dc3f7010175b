/*
 * Builds the search tokens for one card archetype from its name, rarity, types, colors, rules
 * text, keywords and strength/health stats, and matches user search terms against them. attaching
 * picks up whichever data components the composition has, and any that are missing stay null and
 * are skipped. Matches rebuilds the tokens only when the localizer version changes, so tokens
 * follow language changes. Stat searches such as "3/4" are handled in tokenMatch, and all other
 * terms go to the base matcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using solnerex.core.archetypes.dataComponents;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.localization;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;

namespace phoenix
{
	public class PhoenixArchetypeSearch : ArchetypeSearchData
	{
		public static readonly HashSet<Rarities> SearchableRarities = new HashSet<Rarities>(RaritiesComparer.Default)
		{
			Rarities.Common,
			Rarities.Uncommon,
			Rarities.Rare,
			Rarities.Legendary,
			Rarities.Weekly,
		};

		public static readonly HashSet<Colors> SearchableColors = new HashSet<Colors>(ColorsComparer.Default)
		{
			Colors.Colorless,
			Colors.Fire,
			Colors.Justice,
			Colors.Time,
			Colors.Shadow,
			Colors.Primal,
		};

		/// <summary>
		/// The lazy pattern matches each markup tag on its own, so text between two tags is kept.
		/// </summary>
		private static Regex HtmlRegex = new Regex(@"<.+?>", RegexOptions.IgnoreCase);

		/// <summary>
		/// Anchored, so it accepts only a whole token such as "3/4" or "+2/-1".
		/// </summary>
		private static Regex StatSearchRegex = new Regex(@"^[\+-]?\d+/[\+-]?\d+$", RegexOptions.IgnoreCase);
		/// <summary>
		/// Unanchored, so it finds a stat inside a longer word, for example "+1/+1," in card text.
		/// </summary>
		private static Regex StatGametextRegex = new Regex(@"[\+-]?\d+/[\+-]?\d+", RegexOptions.IgnoreCase);

		private const string StrengthIcon = "<img=TextIcons/StrengthIcon/>";
		private const string HealthIcon = "<img=TextIcons/HealthIcon/>";
		private const string ArmorIcon = "<img=TextIcons/ArmorIcon/>";
		private const string FireIcon = "<img=TextIcons/FireIcon/>";
		private const string LightIcon = "<img=TextIcons/LightIcon/>";
		private const string NatureIcon = "<img=TextIcons/NatureIcon/>";
		private const string ShadowIcon = "<img=TextIcons/ShadowIcon/>";
		private const string StormIcon = "<img=TextIcons/StormIcon/>";

		/// <summary>
		/// Maps inline icon tags in card text to localized words, so searching a stat or color name
		/// finds cards that show only the icon.
		/// </summary>
		private static ReadOnlyDictionary<string, LocalizedString> IconReplacement = new ReadOnlyDictionary<string, LocalizedString>(new Dictionary<string, LocalizedString>
		{
			{StrengthIcon, new LocalizedString("gametext.iconsearch.strength")},
			{HealthIcon, new LocalizedString("gametext.iconsearch.health")},
			{ArmorIcon, new LocalizedString("gametext.iconsearch.armor")},
			{FireIcon, new LocalizedString(EnumUtil.GetLocalizationKey(Colors.Fire))},
			{LightIcon, new LocalizedString(EnumUtil.GetLocalizationKey(Colors.Time))},
			{NatureIcon, new LocalizedString(EnumUtil.GetLocalizationKey(Colors.Justice))},
			{ShadowIcon, new LocalizedString(EnumUtil.GetLocalizationKey(Colors.Shadow))},
			{StormIcon, new LocalizedString(EnumUtil.GetLocalizationKey(Colors.Primal))},
		});


		private readonly ILocalizer localization;

		public PhoenixArchetypeSearch(ILocalizer localization)
		{
			this.localization = localization;
		}

		private NameData name;
		private CardTypeData typedata;
		private CardColorsData colors;
		private CardTextLookup cardtext;
		private HealthData healthData;
		private StrengthData strengthData;
		private ArmorData armorData;
		/// <summary>
		/// Holds the localizer version the tokens were last built for.
		/// </summary>
		private ulong cachedTokens = 0;

		protected override void attaching(DataComposition composition)
		{
			base.attaching(composition);

			composition.TryGetOne(out name);
			composition.TryGetOne(out typedata);
			composition.TryGetOne(out colors);
			composition.TryGetOne(out cardtext);
			composition.TryGetOne(out strengthData);
			composition.TryGetOne(out healthData);
			composition.TryGetOne(out armorData);
		}

		public override bool Matches(IEnumerable<string> search)
		{
			updateTokens();
			return base.Matches(search);
		}

		protected override bool tokenMatch(string token, string searchToken)
		{
			if (StatSearchRegex.IsMatch(searchToken))
			{
				// Both token and search must be full stat strings. Matching the forced-positive
				// form lets "2/3" find a bonus token "+2/+3", while "+2/+3" does not match a plain
				// "2/3" token.
				return (StatSearchRegex.IsMatch(token) && (token.Equals(searchToken) || token.Equals(forceStatStringPositive(searchToken))));
			}
			else
			{
				return base.tokenMatch(token, searchToken);
			}
		}

		/// <summary>
		/// Expects input already matched by StatSearchRegex, so both halves are non-empty and
		/// indexing [0] and [1] is valid. Example: "3/-1" becomes "+3/-1".
		/// </summary>
		private string forceStatStringPositive(string statString) 
		{
			string[] splitString = statString.Split('/');

			if (splitString[0][0] != '+' && splitString[0][0] != '-') 
			{
				splitString[0] = "+" + splitString[0];
			}

			if (splitString[1][0] != '+' && splitString[1][0] != '-') 
			{
				splitString[1] = "+" + splitString[1];
			}

			return string.Join("/", splitString);
		}

		private void updateTokens()
		{
			if (cachedTokens == localization.Version)
				return;
			cachedTokens = localization.Version;

			// Tokens are built again from scratch, so localized values from an earlier language do
			// not remain.
			clearTokens();

			if(name != null)
			{
				addTokens(name.Name);
			}

			if(typedata != null)
			{
				// Only rarities in SearchableRarities are added. Colors below are filtered the
				// same way.
				if(typedata.Rarity != null && SearchableRarities.Contains((Rarities)typedata.Rarity))
				{
					addTokens(EnumUtil.LocalizeValue((Rarities)typedata.Rarity));
				}
				if(typedata.CardType != null)
				{
					addTokens(EnumUtil.LocalizeValue(typedata.CardType.Value));
				}
				foreach(var type in typedata.SubTypes)
				{
					addTokens(EnumUtil.LocalizeValue(type));
				}
				foreach(var supertype in typedata.CardSuperTypeList)
				{
					addTokens(EnumUtil.LocalizeValue(supertype));
				}
			}

			if(colors != null)
			{
				foreach(var color in colors)
				{
					if(SearchableColors.Contains(color))
					{
						addTokens(EnumUtil.LocalizeValue(color));
					}
				}
			}

			if(cardtext != null)
			{
				// Tags are replaced with spaces before splitting, so a tag does not join the words
				// around it. Any word that contains a stat is cut down to that stat.
				var strippedTokens = SplitSearch(HtmlRegex.Replace(cardtext.DisplayText, " "))
										.Select(x => {
											var match = StatGametextRegex.Match(x);
											if (!string.IsNullOrEmpty(match.Value)) {
												x = match.Value;
											}
											return x;
										});
				addTokens(strippedTokens);

				// A second pass over the tags adds the localized word for each known icon, and
				// unknown tags add nothing.
				foreach (Match match in HtmlRegex.Matches(cardtext.DisplayText))
				{
					LocalizedString replacementTokens;
					if(IconReplacement.TryGetValue(match.Value, out replacementTokens))
					{
						addTokens(replacementTokens.DisplayText);
					}
				}

				foreach(var keyword in cardtext.Keywords.UniqueKeywords)
				{
					addTokens(EnumUtil.LocalizeValue(keyword));
				}
			}

			if(strengthData != null && strengthData.Strength != null)
			{
				// Armor stands in for the second number when the card has no health value.
				var testHealth = healthData.Health ?? armorData.Armor;
				if(strengthData.HasStrengthBonus)
				{
					// Bonus stats always carry a sign: the format "+#;-#;+0" gives 2 → "+2", -1 →
					// "-1" and 0 → "+0", so a bonus becomes "+2/+0".
					addTokens(string.Format("{0}/{1}", ((int)strengthData.Strength).ToString("+#;-#;+0"), ((int)testHealth).ToString("+#;-#;+0")));
				}
				else
				{
					addTokens(string.Format("{0}/{1}", (int)strengthData.Strength, (int)testHealth));
				}
			}
		}
	}
}
