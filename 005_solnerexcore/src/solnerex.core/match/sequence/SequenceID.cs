/*
 * Wraps the server's sequence id string with value equality, so two instances holding the same
 * string are equal through Equals, == and as hash keys.
 */
namespace solnerex.core.match.sequence
{
    /// The id the server gives a sequence of match messages.
    public class SequenceID
    {
        readonly string id;

        public SequenceID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is SequenceID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        /// <summary>
        /// A null left operand is checked first so that Equals is never called on null; two nulls
        /// compare equal.
        /// </summary>
        public static bool operator ==(SequenceID a, SequenceID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(SequenceID a, SequenceID b) { return !(a == b); }
    }
}
