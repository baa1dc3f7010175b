/*
 * Wraps a setting's value with a Version that starts at 1. Change replaces the value and bumps the
 * version, while Refresh replaces it without a bump, so only Change shows up to whatever watches
 * Version.
 */
using solnerex.core.data.composition;

namespace solnerex.core.settings
{
    /// A setting's current value, with a version that grows each time the value is changed.
    public class Setting<T> : IVersionedModel
    {
        T value;

        public Setting(T value)
        {
            this.value = value;
        }

        public ulong Version { get; private set; } = 1;

        public T Get()
        {
            return value;
        }

        internal void Refresh(T current)
        {
            value = current;
        }

        internal void Change(T changed)
        {
            value = changed;
            Version++;
        }

        public override string ToString()
        {
            // A null value prints as an empty string.
            return value == null ? string.Empty : value.ToString();
        }

        public static implicit operator T(Setting<T> setting)
        {
            return setting.Get();
        }
    }
}
