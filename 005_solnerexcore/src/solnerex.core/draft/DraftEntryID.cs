namespace solnerex.core.draft
{
    /// The id of a player's entry in a draft (one run of a draft or forge event).
    public class DraftEntryID
    {
        readonly string id;

        public DraftEntryID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is DraftEntryID other && other.id == id; }
        public override int GetHashCode() { return id.GetHashCode(); }

        public static bool operator ==(DraftEntryID a, DraftEntryID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(DraftEntryID a, DraftEntryID b) { return !(a == b); }
    }
}
