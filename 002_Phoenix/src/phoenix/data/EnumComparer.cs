using System.Collections.Generic;

namespace phoenix.data
{
    /// Orders and tells apart the values of an enum by their number, without boxing them.
    public abstract class EnumComparer<T> : IComparer<T>, IEqualityComparer<T> where T : struct, System.Enum
    {
        public int Compare(T x, T y)
        {
            return Comparer<T>.Default.Compare(x, y);
        }

        public bool Equals(T x, T y)
        {
            return EqualityComparer<T>.Default.Equals(x, y);
        }

        /// <summary>
        /// Built on the default comparers, so hash and equality agree, as a Dictionary or HashSet
        /// keyed with this comparer needs.
        /// </summary>
        public int GetHashCode(T value)
        {
            return EqualityComparer<T>.Default.GetHashCode(value);
        }
    }
}
