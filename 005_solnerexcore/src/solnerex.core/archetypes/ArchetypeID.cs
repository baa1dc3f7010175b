/*
 * Wraps a Guid as a reference type whose equality, ordering, hashing and text all follow the Guid,
 * so ids work as dictionary keys and sort.
 */
using System;

namespace solnerex.core.archetypes
{
    /// The id of an archetype (a card, a product, an avatar...): a GUID.
    public class ArchetypeID : IComparable<ArchetypeID>
    {
        readonly Guid id;

        public ArchetypeID(string id)
        {
            // Guid.Parse throws on null or malformed text, so a bad id fails here.
            this.id = Guid.Parse(id);
        }

        public ArchetypeID(Guid id)
        {
            this.id = id;
        }

        public bool IdEquals(ArchetypeID other) { return !ReferenceEquals(other, null) && other.id == id; }

        /// <summary>
        /// A null other sorts before any id (result 1).
        /// </summary>
        public int CompareTo(ArchetypeID other) { return ReferenceEquals(other, null) ? 1 : id.CompareTo(other.id); }

        public override string ToString() { return id.ToString(); }
        public override bool Equals(object obj) { return IdEquals(obj as ArchetypeID); }
        public override int GetHashCode() { return id.GetHashCode(); }

        /// <summary>
        /// Two nulls are equal; a null and a non-null are not.
        /// </summary>
        public static bool operator ==(ArchetypeID a, ArchetypeID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.IdEquals(b); }
        public static bool operator !=(ArchetypeID a, ArchetypeID b) { return !(a == b); }
    }
}
