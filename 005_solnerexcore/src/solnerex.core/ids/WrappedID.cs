/*
 * Wraps a GUID parsed from a string; compares and hashes by that GUID, and converts to Guid,
 * giving Guid.Empty for a null wrapper.
 */
using System;

namespace solnerex.core.ids
{
    /// A GUID as the server writes ids in attributes.
    public class WrappedID
    {
        readonly Guid id;

        public WrappedID(string id)
        {
            // Guid.Parse throws on a null or malformed string.
            this.id = Guid.Parse(id);
        }

        public static implicit operator Guid(WrappedID id) { return id == null ? Guid.Empty : id.id; }

        public override string ToString() { return id.ToString(); }
        public override bool Equals(object obj) { return obj is WrappedID other && other.id == id; }
        public override int GetHashCode() { return id.GetHashCode(); }
    }
}
