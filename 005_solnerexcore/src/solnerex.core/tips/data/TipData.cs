using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.tips.network.jsonTypes;

namespace solnerex.core.tips.data
{
    /// A tip: its id, glossary category, title and body keys, and the event that shows it.
    public class TipData : DataComponent
    {
        [JsonName("id")]
        public string ID { get; set; }

        [JsonName("category")]
        public string Category { get; set; }

        [JsonName("title")]
        public string Title { get; set; }

        [JsonName("body")]
        public string Body { get; set; }

        [JsonName("event")]
        public TipEvent TipEvent { get; set; }

        /// The game's comparer, which reads the attribute predicates.
        [JsonIgnore]
        public ITipAttributeComparer Comparer { get; set; }

        /// Whether the attributes hold every attribute predicate of the tip's event.
        public bool AssertPredicate(IEnumerable<IAttribute> attributes)
        {
            var predicates = TipEvent != null && TipEvent.Predicates != null ? TipEvent.Predicates.attributePredicates : null;
            if (predicates == null || predicates.Length == 0)
            {
                return true;
            }
            var list = attributes.ToList();
            return Comparer != null && predicates.All(p => Comparer.Compare(list, p));
        }
    }
}
