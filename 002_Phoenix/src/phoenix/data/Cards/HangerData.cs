/*
 * Wraps four card attributes: hanger keywords and game terms, hanger archetypes, a keyword list
 * and a replacement death animation name. The three list-valued properties return empty arrays
 * instead of null. The attribute handles are taken once in the constructor and read on every
 * property access. Clone shares the same handles, so a clone sees the same values as its source.
 */
using System;
using System.Collections.Generic;
using System.Text;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.enums;

namespace phoenix.data.Cards {
    public sealed class HangerData : DataComponent, IVersionedModel {
        private readonly IAttribute<ArchetypeID[]> archetypes;
        private readonly IAttribute<string[]> keywordsAndGameTerms;
        private readonly IAttribute<string> replacementDeath;
        private readonly IAttribute<Keywords[]> keywordList;

        /// <summary>
        /// These fallbacks are per-instance empty arrays, so callers get the same array object each
        /// time a value is null.
        /// </summary>
        private readonly ArchetypeID[] noArchetypes = new ArchetypeID[0];
        private readonly string[] noTerms = new string[0];
        private readonly Keywords[] noKeywords = new Keywords[0];


        public HangerData(IHasAttributes attributes) {
            this.keywordsAndGameTerms = attributes.GetAttribute<string[]>(PhoenixAttributes.KeywordsAndGameTermsHanger);
            this.archetypes = attributes.GetAttribute<ArchetypeID[]>(PhoenixAttributes.ArchetypesHanger);
            this.keywordList = attributes.GetAttribute<Keywords[]>(PhoenixAttributes.KeywordList);
            this.replacementDeath = attributes.GetAttribute<string>(PhoenixAttributes.ReplacementDeathAnimation);
        }

        /// <summary>
        /// Copies references to the attribute objects, not their values.
        /// </summary>
        private HangerData(HangerData other) {
            this.keywordsAndGameTerms = other.keywordsAndGameTerms;
            this.archetypes = other.archetypes;
            this.keywordList  = other.keywordList;
            this.replacementDeath = other.replacementDeath;
        }

        public Keywords[] Keywords {
            get { return keywordList.Value ?? noKeywords; }
        }

        /// <summary>
        /// List all keywords
        /// </summary>
        public IList<string> KeywordsAndGameTerms {
            get { return keywordsAndGameTerms.Value ?? noTerms; }
        }

        /// <summary>
        /// List all the archetypes of a card
        /// </summary>
        public IList<ArchetypeID> Archetypes {
            get { return archetypes.Value ?? noArchetypes; }
        }

        /// <summary>
        /// Unlike the list properties, this can return null.
        /// </summary>
        public string ReplacementDeath {
            get { return replacementDeath.Value; }
        }

        public ulong Version {
            // Only two of the four attributes feed the version, so a change to the keyword list or
            // the death animation alone leaves it unchanged.
            get { return keywordsAndGameTerms.Version + archetypes.Version; }
        }

        public override string ToString() {
            StringBuilder s = new StringBuilder();
            s.AppendLine(base.ToString());
            // Only the keyword list is printed, as one ' > Keyword:' line per keyword after the
            // base text.
            foreach(Keywords keyword in Keywords) {
                s.AppendFormat(" > Keyword:{0}{1}", keyword, Environment.NewLine);
            }
            return s.ToString();
        }

        public override DataComponent Clone() {
            return new HangerData(this);
        }
    }
}
