/*
 * Wraps an entry id string with value equality: two instances are equal when their strings are
 * ordinally equal, including when both are null.
 */
namespace solnerex.core.tournament
{
    /// The id of a player's entry in a tournament.
    public class TournamentEntryID
    {
        readonly string id;

        public TournamentEntryID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is TournamentEntryID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        /// <summary>
        /// Checks the left side for null first, so comparing with null never calls Equals on null.
        /// </summary>
        public static bool operator ==(TournamentEntryID a, TournamentEntryID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(TournamentEntryID a, TournamentEntryID b) { return !(a == b); }
    }
}
