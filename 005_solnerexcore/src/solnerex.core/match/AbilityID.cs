/*
 * Wraps an ability's string id so that ids with the same string are equal, hash alike and print as
 * that string.
 */
namespace solnerex.core.match
{
    /// The id of an ability.
    public class AbilityID
    {
        readonly string id;

        public AbilityID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is AbilityID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        /// <summary>
        /// Two nulls are equal; a null and a non-null id never are.
        /// </summary>
        public static bool operator ==(AbilityID a, AbilityID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(AbilityID a, AbilityID b) { return !(a == b); }
    }
}
