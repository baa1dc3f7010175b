/*
 * Wraps a solitaire's string id; ids compare, hash and print by that string.
 */
namespace solnerex.core.match
{
    /// The id of a solitaire (a scripted game against the computer).
    public class SolitaireID
    {
        readonly string id;

        public SolitaireID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is SolitaireID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        /// <summary>
        /// A null left side equals only null; otherwise Equals decides, and it rejects a null right
        /// side.
        /// </summary>
        public static bool operator ==(SolitaireID a, SolitaireID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(SolitaireID a, SolitaireID b) { return !(a == b); }
    }
}
