/*
 * Compares by its id string, so a HideArrow carrying a new ArrowID with the same text matches the
 * shown arrow. == handles null on either side, and a null id hashes to 0.
 */
namespace solnerex.core.eventTriggers
{
    /// The handle of a tutorial arrow, naming it until it is hidden.
    public class ArrowID
    {
        readonly string id;

        public ArrowID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is ArrowID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        public static bool operator ==(ArrowID a, ArrowID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(ArrowID a, ArrowID b) { return !(a == b); }
    }
}
