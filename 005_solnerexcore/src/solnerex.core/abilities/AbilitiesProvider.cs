using System.Collections.Generic;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;
using solnerex.core.match;

namespace solnerex.core.abilities
{
    /// Every ability of the game by id (each the component of its data composition), as the source loads them.
    public class AbilitiesProvider : MonoBehaviour, IAsyncData, IVersionedModel
    {
        readonly Dictionary<AbilityID, AbilityComponent> all = new Dictionary<AbilityID, AbilityComponent>();
        IAbilitiesSource source;

        public static AbilitiesProvider Find()
        {
            return Finder.FindOrThrow<AbilitiesProvider>();
        }

        public IDictionary<AbilityID, AbilityComponent> All { get { return all; } }

        public bool Initialized { get; private set; }

        public ulong Version { get; private set; }

        public void SetSource(IAbilitiesSource source)
        {
            this.source = source;
            Clear();
            source.Request();
        }

        public void Request()
        {
            if (source != null) source.Request();
        }

        /// Adds or replaces abilities; the first call makes the provider initialized.
        public void Set(IEnumerable<AbilityComponent> abilities)
        {
            foreach (var ability in abilities) all[ability.AbilityID] = ability;
            Initialized = true;
            Version++;
        }

        public void Clear()
        {
            all.Clear();
            Initialized = false;
            Version++;
        }

        void Update()
        {
            if (source != null) source.Update();
        }
    }
}
