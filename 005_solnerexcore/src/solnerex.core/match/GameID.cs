/*
 * Wraps a game's string id by value: same string, same id, same hash, and ToString gives the
 * string back.
 */
namespace solnerex.core.match
{
    /// The id of a game on the game server.
    public class GameID
    {
        readonly string id;

        public GameID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is GameID other && other.id == id; }
        /// <summary>
        /// An id made from a null string hashes to 0, and two such ids are equal.
        /// </summary>
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        public static bool operator ==(GameID a, GameID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(GameID a, GameID b) { return !(a == b); }
    }
}
