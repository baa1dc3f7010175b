/*
 * Wraps an entity's int number; equality, hash and order all go by it, so separately made ids of
 * one number match as dictionary keys.
 */
using System;

namespace solnerex.core.match
{
    /// The id of an entity (player, zone, card...) in a game; the server numbers them.
    public class EntityID : IComparable<EntityID>
    {
        readonly int id;

        public EntityID(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Null sorts first: any id compared against null gives 1.
        /// </summary>
        public int CompareTo(EntityID other) { return ReferenceEquals(other, null) ? 1 : id.CompareTo(other.id); }

        public override string ToString() { return id.ToString(); }
        public override bool Equals(object obj) { return obj is EntityID other && other.id == id; }
        public override int GetHashCode() { return id; }

        public static bool operator ==(EntityID a, EntityID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(EntityID a, EntityID b) { return !(a == b); }
    }
}
