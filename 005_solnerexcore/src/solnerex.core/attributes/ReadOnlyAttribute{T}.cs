/*
 * Holds one typed attribute's current, original and modifier values; Set is the only writer and
 * raises Version only when a value really changes, so holders can poll Version.
 */
using System.Collections.Generic;

namespace solnerex.core.attributes
{
    /// A typed attribute; its values change only through the attributes that hold it.
    public class ReadOnlyAttribute<T> : ReadOnlyAttribute, IAttribute<T>
    {
        public ReadOnlyAttribute(int key, T value, T originalValue, T modValue) : base(key)
        {
            Value = value;
            OriginalValue = originalValue;
            ModValue = modValue;
        }

        public new T Value { get; private set; }

        public T OriginalValue { get; private set; }

        public T ModValue { get; private set; }

        protected override object boxedValue() { return Value; }

        internal void Set(T value, T originalValue, T modValue)
        {
            var same = EqualityComparer<T>.Default;
            // Comparing all three first keeps Version still on a repeated update, so setting 5, 5,
            // 0 twice raises it once.
            if (same.Equals(Value, value) && same.Equals(OriginalValue, originalValue) && same.Equals(ModValue, modValue)) return;
            Value = value;
            OriginalValue = originalValue;
            ModValue = modValue;
            markDirty();
        }

        internal override void ResetToOriginal()
        {
            // The original is kept and copied into the value, and the modifier is cleared, so
            // value 7, original 5, mod 2 becomes 5, 5, 0.
            Set(OriginalValue, OriginalValue, default(T));
        }

        internal override void SetFrom(ReadOnlyAttribute other)
        {
            // A value of another type is converted to T and used as both value and original, with
            // no modifier; an empty value gives default(T).
            var typed = other as ReadOnlyAttribute<T>;
            if (typed != null) Set(typed.Value, typed.OriginalValue, typed.ModValue);
            else Set((T)AttributeValues.Convert(other.Value, typeof(T)), (T)AttributeValues.Convert(other.Value, typeof(T)), default(T));
        }

        public override string ToString() { return Name + "=" + Value; }
    }
}
