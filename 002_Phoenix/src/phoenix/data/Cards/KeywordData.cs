/*
 * Tracks a card's keywords, counting duplicates, and renders them as one bold, comma-separated
 * line with color markup. updateKeywords recomputes the counts and text whenever the summed
 * Version of the keyword, archetype, in-play and status inputs changes. Count, KeywordText,
 * HasKeyword and GetKeywordCount call it first. A keyword's text is grayed when a status condition
 * applies, shown plain when the card's archetype has exactly that many copies of it, and tinted
 * green otherwise.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.enums;
using System.Collections.Generic;
using System.Text;
using solnerex.core.util;
using solnerex.core.data.composition;

namespace phoenix.data.Cards
{
    public sealed class KeywordData : IVersionedModel
    {
        /// <summary>
        /// Shared across instances; updateKeywords resets its length to 0 after each build.
        /// </summary>
        private static readonly StringBuilder cachedSb = new StringBuilder(128);

        private ulong cachedKWVersion;
        private readonly IAttribute<Keywords[]> keywordAttr;
        private readonly IAttribute<ArchetypeID> archetypeAttr;
        /// <summary>
        /// Stays null until the card first has keywords; after that it is cleared rather than
        /// discarded.
        /// </summary>
        private List<KeywordCount> keywordCounts;
        private readonly CardStatusData statuses;
        private readonly IAttribute<bool?> inPlayAttribute;
        private string keywordText = string.Empty;

        public KeywordData(IAttribute<Keywords[]> keywordAttr, IAttribute<ArchetypeID> archetypeAttr, IAttribute<bool?> inPlayAttribute, CardStatusData statuses)
        {
            this.keywordAttr = keywordAttr;
            this.archetypeAttr = archetypeAttr;
            this.inPlayAttribute = inPlayAttribute;
            this.statuses = statuses;
        }

        /// <summary>
        /// Only Warcry counts as stackable, so only it gets a count-aware string when repeated.
        /// </summary>
        public static bool IsMultiKeyword(Keywords keyword)
        {
            switch (keyword)
            {
                case Keywords.Warcry:
                    return true;
            }
            return false;
        }

        private static Archetypes _archetypes;
        /// <summary>
        /// Looked up on first use and kept in a static field; FindOrThrow fills it or throws.
        /// </summary>
        private static Archetypes Archetypes
        {
            get
            {
                if (_archetypes == null)
                {
                    Finder.FindOrThrow<Archetypes>(out _archetypes);
                }
                return _archetypes;
            }
        }

        public bool InPlay
        {
            // A null in-play value counts as not in play.
            get { return inPlayAttribute.Value.HasValue && inPlayAttribute.Value.Value; }
        }

        public int Count
        {
            get
            {
                updateKeywords();
                return keywordCounts != null ? keywordCounts.Count : 0;
            }
        }

        /// <summary>
        /// Does not refresh the list itself, so it reflects the last update; reading Count first
        /// refreshes the list and gives the valid range.
        /// </summary>
        public Keywords this[int index]
        {
            get{ return keywordCounts[index].Keyword; }
        }

        /// Each keyword the card has, once.
        public IEnumerable<Keywords> UniqueKeywords
        {
            get
            {
                var seen = new HashSet<Keywords>();
                // Count refreshes the keyword list on every iteration before the indexer reads it.
                for (int i = 0; i < Count; i++)
                {
                    if (seen.Add(this[i])) yield return this[i];
                }
            }
        }

        private void updateKeywords()
        {
            if (cachedKWVersion != Version)
            {
                cachedKWVersion = Version;

                var keywords = keywordAttr.Value;

                // The list is created only when there is something to add, so a card that never
                // has keywords keeps it null and Count returns 0.
                if (keywordCounts == null && keywords != null && keywords.Length > 0)
                {
                    keywordCounts = new List<KeywordCount>(2);
                }
                else if (keywordCounts != null)
                {
                    keywordCounts.Clear();
                }

                if (keywords != null)
                {
                    for (var i = 0; i < keywords.Length; i++)
                    {
                        // For example, [Warcry, Killer, Warcry] yields Warcry with count 2 and
                        // Killer with count 1.
                        incrementKeywordCount(keywords[i]);
                    }
                }
                
                if (keywordCounts != null)
                {
                    // Sorting by enum value fixes the text order regardless of the attribute's
                    // order.
                    keywordCounts.Sort();

                    foreach (KeywordCount kwc in keywordCounts)
                    {
                        // Adds a separator before every entry except the first.
                        if (cachedSb.Length > 0)
                        {
                            cachedSb.Append(", ");
                        }

                        GetKeywordText(kwc.Keyword, kwc.Count, cachedSb);
                    }
                }
                
                // Two entries give "<b>A, B</b>", and no keywords give an empty string.
                keywordText = cachedSb.Length > 0 ? string.Format("<b>{0}</b>", cachedSb) : string.Empty;
                cachedSb.Length = 0;
            }
        }

        public string KeywordText
        {
            get 
            {
                updateKeywords();
                return keywordText;
            }
        }

        public bool HasKeyword(Keywords keyword)
        {
            updateKeywords();

            if (keywordCounts != null)
            {
                for (var i = 0; i < keywordCounts.Count; i++)
                {
                    if (keywordCounts[i].Keyword == keyword)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int GetKeywordCount(Keywords keyword)
        {
            updateKeywords();

            if (keywordCounts != null)
            {
                for (var i = 0; i < keywordCounts.Count; i++)
                {
                    if (keywordCounts[i].Keyword == keyword)
                    {
                        return keywordCounts[i].Count;
                    }
                }
            }
            return 0;
        }

        private void GetKeywordText(Keywords keyword, int count, StringBuilder sb)
        {
            string str;
            // Repeated stackable keywords use the ".multi" key with the count; repeats of any
            // other keyword show the plain name once.
            if (count > 1 && IsMultiKeyword(keyword))
            {
                str = GetLocString(keyword, count);
            }
            else
            {
                str = GetLocString(keyword);
            }

            // Status-triggered keywords are shown gray and skip the archetype check.
            if (checkForTriggeredStatuses(keyword))
            {
                sb.Append("<color=555555>").Append(str).Append("</color>");
            }
            else
            {
                Archetypes archetypes =Archetypes;

                ArchetypeComponent self;
                bool granted = false;
                // Looks up the card's archetype; if it is null or unknown, granted stays false.
                if (archetypeAttr.Value != null && archetypes.All.TryGetValue(archetypeAttr.Value, out self))
                {
                    var selfKeywords = self.GetAttribute<Keywords[]>(PhoenixAttributes.KeywordList).Value;
                    if (selfKeywords != null)
                    {
                        int selfKeywordCount = 0;
                        for (int i = 0; i < selfKeywords.Length; i++)
                        {
                            if (keyword == selfKeywords[i])
                            {
                                selfKeywordCount++;
                            }
                        }
                        // The keyword counts as native only when the archetype lists it exactly as
                        // many times as the card has it. An archetype with one Warcry on a card
                        // with two gives green text.
                        granted = selfKeywordCount == count;
                    }
                }

                if (!granted)
                {
                    sb.Append("<color=00F620>").Append(str).Append("</color>");
                }
                else
                {
                    sb.Append(str);
                }
            }
        }

        /// <summary>
        /// A true result grays the keyword. Killer and Aegis return true while in play without
        /// their matching status, and Revenge once the Revenged status is present.
        /// </summary>
        private bool checkForTriggeredStatuses(Keywords keyword)
        {
            switch (keyword)
            {
                case Keywords.Killer:
                    return InPlay && !ListUtil.ArrayContains(statuses.CardStatuses, Statuses.Killer, StatusesComparer.Default);

                case Keywords.Aegis:
                    return InPlay && !ListUtil.ArrayContains(statuses.CardStatuses, Statuses.Aegis, StatusesComparer.Default);

                case Keywords.Revenge:
                    return ListUtil.ArrayContains(statuses.CardStatuses, Statuses.Revenged, StatusesComparer.Default);
            }
            return false;
        }

        private void incrementKeywordCount(Keywords keyword)
        {
            // Finds an existing entry for the keyword. KeywordCount is an immutable struct, so a
            // bump replaces the list element.
            int index = -1;
            for (var i = 0; i < keywordCounts.Count; i++)
            {
                if (keyword == keywordCounts[i].Keyword)
                {
                    index = i;
                    break;
                }
            }

            if (index != -1)
            {
                KeywordCount kwc = keywordCounts[index];
                keywordCounts[index] = new KeywordCount(kwc.Keyword, kwc.Count + 1);
            }
            else
            {
                keywordCounts.Add(new KeywordCount(keyword, 1));
            }
        }

        /// <summary>
        /// Sum of the four input versions; updateKeywords rebuilds whenever this sum differs from
        /// the last one seen.
        /// </summary>
        public ulong Version
        {
            get
            {
                return keywordAttr.Version
                       + archetypeAttr.Version
                       + statuses.Version
                       + inPlayAttribute.Version;
            }
        }

        private static string GetLocString(Keywords keyword)
        {
            return L.LT(keyword.GetLocalizationKey());
        }

        private static string GetLocString(Keywords keyword, int count)
        {
            // The count is passed as the format argument to the localized ".multi" string.
            return L.LT(keyword.GetLocalizationKey() + ".multi", count);
        }

        /// <summary>
        /// Immutable keyword/count pair; ordering compares only the keyword's enum value, while
        /// equality also compares the count.
        /// </summary>
        private struct KeywordCount : System.IEquatable<KeywordCount>, System.IComparable<KeywordCount>
        {
            public readonly Keywords Keyword;
            public readonly int Count;

            public KeywordCount(Keywords keyword, int count)
            {
                Keyword = keyword;
                Count = count;
            }

            public bool Equals(KeywordCount other)
            {
                return Keyword == other.Keyword && Count == other.Count;
            }

            public int CompareTo(KeywordCount other)
            {
                // Subtracting the enum values gives a negative, zero or positive result according
                // to their underlying values.
                return Keyword - other.Keyword;
            }

            public override string ToString()
            {
                return string.Format("{0}: {1}", Keyword, Count);
            }
        }

        public override string ToString()
        {
            // Reads keywordCounts directly, without refreshing it.
            return string.Format("KeywordData - Keywords: {0}", keywordCounts.JoinString(", ")); 
        }
    }
}
