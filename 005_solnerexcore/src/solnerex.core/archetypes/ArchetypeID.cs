namespace solnerex.core.archetypes
{
    /// The id of a card archetype (a GUID string).
    public class ArchetypeID
    {
        readonly string id;

        public ArchetypeID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is ArchetypeID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }
    }
}
