/*
 * Wraps a player's current mana, max mana and unlocked rune list. From them it derives a
 * "current/max" label, the set of distinct unlocked colors and an affordability check for a card's
 * color cost. The label is cached and rebuilt only when the summed attribute version changes.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.enums;
using solnerex.core.data.composition;

namespace phoenix.match.data.player
{
    public sealed class PlayerMana : solnerex.core.data.composition.DataComponent, IVersionedModel
    {
        private static readonly Colors[] NoColors = new Colors[0];
        private ulong cachedColorVersion;
        private readonly solnerex.core.attributes.IAttribute<int?> current;
        private readonly solnerex.core.attributes.IAttribute<int?> max;
        private readonly solnerex.core.attributes.IAttribute<Colors[]> unlockedRunes;
        private string text;
        private ulong cached;

        /// <summary>
        /// Deduplicates with ColorsComparer, so its count is the number of distinct unlocked
        /// colors.
        /// </summary>
        private readonly HashSet<Colors> uniqueColors = new HashSet<Colors>(ColorsComparer.Default);

        public PlayerMana(solnerex.core.attributes.IHasAttributes attributes)
        {
            current = attributes.GetAttribute<int?>(PhoenixAttributes.Mana);
            max = attributes.GetAttribute<int?>(PhoenixAttributes.MaxMana);
            unlockedRunes = attributes.GetAttribute<Colors[]>(PhoenixAttributes.UnlockedRunesList);
        }

        private PlayerMana(PlayerMana other)
        {
            current = other.current;
            max = other.max;
            unlockedRunes = other.unlockedRunes;
        }

        public int? Current { get { return current.Value; } }
        public int? Max { get { return max.Value; } }
        public int UnlockedColorCount { get { return UniqueColors.Count; } }
        public ICollection<Colors> UniqueColors
        {
            get
            {
                // Refills the set from the rune list when the rune version differs from the cached
                // one; the same set instance is returned every time.
                if (cachedColorVersion != unlockedRunes.Version)
                {
                    uniqueColors.Clear();
                    uniqueColors.NonAllocatingUnionWith(UnlockedRunes);
                }
                return uniqueColors;
            }
        }

        public IList<Colors> UnlockedRunes
        {
            get { return unlockedRunes.Value ?? NoColors; }
        }

        public string Text
        {
            get
            {
                updateText();
                return text;
            }
        }

        private void updateText()
        {
            if (cached != Version)
            {
                cached = Version;
                // Both values must exist and max must be positive, otherwise the label is empty.
                // For example, 3 and 5 give "3/5", and a max of 0 gives "".
                if (Current.HasValue && Max.HasValue && Max.Value > 0)
                {
                    text = string.Format("{0}/{1}", Current.Value.ToString(), Max.Value.ToString());
                }
                else
                {
                    text = string.Empty;
                }
            }
        }

        public bool HasEnoughInfluence(System.Collections.Generic.IList<Colors> colorCost)
        {
            // Quick reject: a cost with more entries than there are unlocked runes can never fit.
            if(colorCost.Count > this.UnlockedRunes.Count)
            {
                return false;
            }
            // Next, each primary color needs at least as many runes as the cost asks for. Example:
            // the cost X, X with runes X, Y, Z passes the length test but fails here, because it
            // needs two X and has one. Colors outside PrimaryColors are covered only by the length
            // test.
            foreach (Colors color in ColorConstants.PrimaryColors)
            {
                if (colorCost.Count(c => c == color) > this.UnlockedRunes.Count(c => c == color))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The sum of the three attribute versions, which updateText uses as its cache key.
        /// </summary>
        public ulong Version { get { return current.Version + max.Version + unlockedRunes.Version; } }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("{0} current:{1} max:{2} total:{3}", base.ToString(),
                current.Value.HasValue ? current.Value : -1,
                max.Value.HasValue ? max.Value : -1,
                unlockedRunes.Value != null ? unlockedRunes.Value.Length.ToString() : "null");
            if (unlockedRunes.Value != null)
            {
                foreach (var color in unlockedRunes.Value)
                {
                    sb.AppendFormat("\n  -{0}", color);
                }
            }
            return sb.ToString();
        }

        public override solnerex.core.data.composition.DataComponent Clone()
        {
            // The clone shares the attribute objects but starts with an empty label cache and an
            // empty color set.
            return new PlayerMana(this);
        }
    }
}
