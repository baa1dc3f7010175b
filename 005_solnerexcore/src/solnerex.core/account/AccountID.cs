/*
 * An account id is compared by its string: two AccountID objects holding the same text are equal
 * and hash alike, so they match as dictionary keys.
 */
namespace solnerex.core.account
{
    /// The id of a player's account.
    public class AccountID
    {
        readonly string id;

        public AccountID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is AccountID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        /// <summary>
        /// Null-safe: null == null is true, and a null left side equals only null.
        /// </summary>
        public static bool operator ==(AccountID a, AccountID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(AccountID a, AccountID b) { return !(a == b); }
    }
}
