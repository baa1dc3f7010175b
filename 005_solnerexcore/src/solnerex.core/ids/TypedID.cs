namespace solnerex.core.ids
{
    /// An id compared by its value as an id of kind T (two account ids are equal when their values are).
    public struct TypedID<T> where T : class
    {
        readonly string id;

        TypedID(string id)
        {
            this.id = id;
        }

        public static explicit operator TypedID<T>(T id)
        {
            return new TypedID<T>(id == null ? null : id.ToString());
        }

        public static bool operator ==(TypedID<T> a, TypedID<T> b) { return a.id == b.id; }
        public static bool operator !=(TypedID<T> a, TypedID<T> b) { return a.id != b.id; }

        public override bool Equals(object obj) { return obj is TypedID<T> other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }
        public override string ToString() { return id; }
    }
}
