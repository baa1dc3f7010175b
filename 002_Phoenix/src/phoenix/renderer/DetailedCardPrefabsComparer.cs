/*
 * Equality comparer for the DetailedCardPrefabs enum that compares with == and hashes by the
 * integer value. It is used only through the shared Default instance, since the constructor is
 * private.
 */
using System.Collections.Generic;

namespace phoenix.renderer
{
    public sealed class DetailedCardPrefabsComparer : EqualityComparer<DetailedCardPrefabs>
    {
        private DetailedCardPrefabsComparer()
        {
            
        }

        public override bool Equals(DetailedCardPrefabs x, DetailedCardPrefabs y)
        {
            return x == y;
        }

        public override int GetHashCode(DetailedCardPrefabs obj)
        {
            return (int) obj;
        }

        /// <summary>
        /// Hides EqualityComparer's own Default, so this instance is returned when accessed through
        /// this class.
        /// </summary>
        public static new readonly DetailedCardPrefabsComparer Default = new DetailedCardPrefabsComparer();
    }
}
