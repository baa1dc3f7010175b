/*
 * Base for Unity components that serve keyed data through All, a read-only view over writableAll
 * whose Version is the provider's own. Subclasses fill the store through Initialize, which
 * replaces every entry and then sets Initialized; that setter is what raises Version, so views
 * learn of the new data.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.data.providers
{
    /// A provider of keyed data (leagues, campaigns, sets...): All, filled at once by Initialize, then kept by its subclass.
    public abstract class MapProvider<TKey, TValue> : MonoBehaviour, IVersionedModel
    {
        /// <summary>
        /// A subclass that writes here directly must also change Initialized, or Version stays the
        /// same and views miss the change.
        /// </summary>
        protected readonly Dictionary<TKey, TValue> writableAll = new Dictionary<TKey, TValue>();
        private bool initialized;
        private ReadOnlyVersionedMap<TKey, TValue> all;

        public ReadOnlyVersionedMap<TKey, TValue> All
        {
            // Built once and reused; the view reads writableAll live, so it never needs
            // rebuilding.
            get { return all ?? (all = new ReadOnlyVersionedMap<TKey, TValue>(writableAll, this)); }
        }

        public ulong Version { get; private set; }

        public virtual bool Initialized
        {
            get { return initialized; }
            protected set
            {
                initialized = value;
                // Raised on each set, even when Initialized keeps the same value.
                Version++;
            }
        }

        protected void Initialize(IDictionary<TKey, TValue> all)
        {
            // Cleared first so keys missing from the new data do not linger.
            writableAll.Clear();
            foreach (var entry in all)
            {
                writableAll[entry.Key] = entry.Value;
            }
            Initialized = true;
        }
    }
}
