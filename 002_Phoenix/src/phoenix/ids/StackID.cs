namespace phoenix.ids
{
    /// The id of an entry on the match's stack (an ability waiting to resolve), as the server names it.
    public class StackID
    {
        readonly string id;

        public StackID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is StackID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        public static bool operator ==(StackID a, StackID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(StackID a, StackID b) { return !(a == b); }
    }
}
