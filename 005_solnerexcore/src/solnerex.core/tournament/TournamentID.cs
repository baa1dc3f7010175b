/*
 * Wraps a tournament id string with value equality, matching hash codes and null-safe == and !=
 * operators.
 */
namespace solnerex.core.tournament
{
    /// The id of a tournament's definition.
    public class TournamentID
    {
        readonly string id;

        public TournamentID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is TournamentID other && other.id == id; }
        /// <summary>
        /// A null id hashes to 0, matching Equals, which treats two null ids as equal.
        /// </summary>
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        public static bool operator ==(TournamentID a, TournamentID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(TournamentID a, TournamentID b) { return !(a == b); }
    }
}
