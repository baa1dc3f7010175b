/*
 * Builds a card's display text by joining its keyword line with the parsed text of its own game
 * text and of each ability's game text. It also exposes a Version that moves when those inputs
 * change. The ability list comes from an ITextLookupSource and is refetched only when its
 * AbiltiyListVersion moves, and DisplayText is rebuilt only when Version differs from the last
 * value used. While parsing, tokens are resolved against the owning ability's attributes and then
 * the card's own. Each attribute read is recorded in trackedAttributes, so later changes to it
 * raise Version and force a rebuild.
 */
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.ui.text.parsing;
using solnerex.core.ui.text.parsing.nodes;
using phoenix.attributes;
using phoenix.enums;
using phoenix.ui.text;
using System;
using System.Collections.Generic;
using System.Text;
using solnerex.core.util;

namespace phoenix.data.Cards
{
    public sealed class CardTextLookup : DataComponent, IVersionedModel
    {
        /// <summary>
        /// Shared by all instances; DisplayText appends to it and resets its length to 0 after each
        /// build, so it is empty between calls.
        /// </summary>
        private static readonly StringBuilder cachedSb = new StringBuilder();
        public readonly KeywordData Keywords;

        private readonly IHasAttributes attributes;
        private readonly IAttribute<LocalizableText> gameText;
        private readonly IAttribute<LocalizableText> flavorText;
        private readonly ITextLookupSource lookupSource;
        private string displayText = String.Empty;

        private ulong lastTextVersion;

        /// <summary>
        /// Last AbiltiyListVersion seen; when it differs from the source's, the ability list is
        /// refetched.
        /// </summary>
        private ulong cachedAbilityListVersion;
        /// <summary>
        /// Counter raised once for each detected change in ability contents or tracked attributes;
        /// it feeds Version.
        /// </summary>
        private ulong abilityMetaVersion;
        /// <summary>
        /// Last summed ability-contents version; it is reset to 0 on refetch, so the next Version
        /// read counts the contents as changed.
        /// </summary>
        private ulong cachedAbilityContentsVersion;
        private ulong cachedTrackedAttrsVersion;
        /// <summary>
        /// Runs parallel to gameTexts: entry i is the attribute source used to resolve tokens in
        /// text i, with the card's own attributes at index 0.
        /// </summary>
        private readonly List<IHasAttributes> textAttributes = new List<IHasAttributes>();
        private readonly List<IAttribute<LocalizableText>> gameTexts = new List<IAttribute<LocalizableText>>();
        /// <summary>
        /// Attributes read while parsing the last display text; their versions are summed into
        /// trackedAttrsVersion.
        /// </summary>
        private readonly HashSet<IAttribute> trackedAttributes = new HashSet<IAttribute>();

        public CardTextLookup(IHasAttributes attributes, ITextLookupSource source, CardStatusData statuses)
        {
            this.attributes = attributes;
            Keywords = new KeywordData(
                attributes.GetAttribute<Keywords[]>(PhoenixAttributes.KeywordList),
                attributes.GetAttribute<ArchetypeID>(PhoenixAttributes.ArchID),
                attributes.GetAttribute<bool?>(PhoenixAttributes.InPlay),
                statuses);
            gameText = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.GameText);
            flavorText = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.FlavorText);
            lookupSource = source;
        }

        /// <summary>
        /// Copy constructor used by Clone: it shares the attributes, keyword data and lookup source
        /// but starts with empty caches and zero versions, so the clone builds its own text when
        /// first read.
        /// </summary>
        private CardTextLookup(CardTextLookup other)
        {
            attributes = other.attributes;
            Keywords = other.Keywords;
            gameText = other.gameText;
            flavorText = other.flavorText;
            lookupSource = other.lookupSource;
        }

        /// <summary>
        /// Zeroes the cached versions and empties the lists, so the next reads rebuild them
        /// whenever the live versions are non-zero.
        /// </summary>
        public void ClearCache()
        {
            lastTextVersion = 0;
            cachedAbilityListVersion = 0;

            textAttributes.Clear();
            gameTexts.Clear();
            trackedAttributes.Clear();

            displayText = null;
        }

        public string DisplayText
        {
            get
            {
                // Reading Version may itself raise abilityMetaVersion, because it re-sums the
                // ability and tracked-attribute versions and can refetch the ability list.
                if (lastTextVersion != Version)
                {
                    lastTextVersion = Version;

                    {
                        // Cleared before parsing so that only attributes read by this build are
                        // tracked.
                        trackedAttributes.Clear();

                        cachedSb.Append(Keywords.KeywordText);

                        // A line break separates the keyword line from the ability text only when
                        // both exist.
                        if (cachedSb.Length > 0 && abilityTexts.Count > 0)
                        {
                            cachedSb.AppendLine();
                        }

                        for (var i = 0; i < abilityTexts.Count; i++)
                        {
                            // The delegate captures this copy of i, so each parse looks up the
                            // attribute source of its own text.
                            int index = i;
                            if (abilityTexts[i].Value != null && !String.IsNullOrEmpty(abilityTexts[i].Value.DisplayText))
                            {
                                cachedSb.AppendLine(DynamicTextParser.ParseText(abilityTexts[i].Value.DisplayText, delegate (string token)
                                {
                                    // The ".Contains" token maps to a one-argument Contains
                                    // function instead of an attribute value.
                                    if (token == ".Contains")
                                    {
                                        return new Function("Contains", 1, TextFunctions.Contains);
                                    }

                                    // Sets the token lookup order: first the attributes that own
                                    // this text, then the card's own attributes. The static array
                                    // is refilled for every token.
                                    cachedAttributeLookup[0] = textAttributes[index];
                                    cachedAttributeLookup[1] = attributes;

                                    return PhoenixDynamicTextParser.ParseTokenToEntityValue(token, trackedAttributes, PhoenixAttributes.Definitions, cachedAttributeLookup);
                                })); 
                            }
                        }
                    }

                    
                    displayText = cachedSb.ToString();
                    cachedSb.Length = 0;
                }
                return displayText;
            }
        }
        /// <summary>
        /// Two-slot scratch array shared across instances and refilled before each token lookup.
        /// </summary>
        private static readonly IHasAttributes[] cachedAttributeLookup = new IHasAttributes[2];

        public string FlavorText
        {
            get { return flavorText.Value != null ? flavorText.Value.DisplayText : String.Empty; }
        }

        private List<IAttribute<LocalizableText>> abilityTexts
        {
            get
            {
                // The card's own game text always sits at index 0, followed by whatever the source
                // appends.
                if (cachedAbilityListVersion != lookupSource.AbiltiyListVersion)
                {
                    cachedAbilityListVersion = lookupSource.AbiltiyListVersion;

                    gameTexts.Clear();
                    gameTexts.Add(gameText);

                    textAttributes.Clear();
                    textAttributes.Add(attributes);
                    lookupSource.GetAbilityTexts(gameTexts, textAttributes);
                    // Makes the next Version read treat the ability contents as changed.
                    cachedAbilityContentsVersion = 0;
                }

                return gameTexts;
            }
        }

        private ulong abilityContentsVersion
        {
            get
            {
                // The sum starts at 1, so two texts at versions 3 and 5 give 9, and a change to
                // any one version alters the sum.
                ulong version = 1;
                for (var i = 0; i < abilityTexts.Count; i++)
                {
                    version += abilityTexts[i].Version;
                }
                return version;
            }
        }

        /// <summary>
        /// Uses the same summing scheme over the attributes recorded during the last parse.
        /// </summary>
        private ulong trackedAttrsVersion
        {
            get
            {
                ulong version = 1;
                foreach (var attribute in trackedAttributes)
                {
                    version += attribute.Version;
                }
                return version;
            }
        }

        /// <summary>
        /// Returns the keyword version plus the local change counter plus the flavor text version.
        /// The two checks fold changes in ability contents or tracked attributes into one increment
        /// each of abilityMetaVersion.
        /// </summary>
        public ulong Version
        {
            get
            {
                if (cachedAbilityContentsVersion != abilityContentsVersion)
                {
                    cachedAbilityContentsVersion = abilityContentsVersion;
                    abilityMetaVersion++;
                }

                if (cachedTrackedAttrsVersion != trackedAttrsVersion)
                {
                    cachedTrackedAttrsVersion = trackedAttrsVersion;
                    abilityMetaVersion++;
                }

                return Keywords.Version + abilityMetaVersion + flavorText.Version;
            }
        }

        /// <summary>
        /// Reads DisplayText, so it may trigger a rebuild.
        /// </summary>
        public override string ToString()
        {
            return string.Format("CardTextLookup: {0}", DisplayText);
        }

        public override DataComponent Clone()
        {
            return new CardTextLookup(this);
        }
    }
}
