/*
 * Holds one value for an owning model and calls the owner's markDirty callback only when a set
 * changes the value, as EqualityComparer<T>.Default judges it, so assigning the same value twice
 * raises the owner's Version once.
 */
using System;
using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A value that calls its owner's markDirty when it changes.
    public class VersionedProperty<T>
    {
        readonly Action markDirty;
        T value;

        public VersionedProperty(Action markDirty, T initial = default(T))
        {
            this.markDirty = markDirty;
            // The initial value is stored without calling markDirty.
            value = initial;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                markDirty();
            }
        }
    }
}
