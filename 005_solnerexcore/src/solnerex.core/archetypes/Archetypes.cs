using System.Collections.Generic;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.archetypes
{
    /// Every archetype of the game by id (each the component of its data composition), as the source loads them.
    public class Archetypes : MonoBehaviour, IVersionedModel
    {
        readonly Dictionary<ArchetypeID, ArchetypeComponent> all = new Dictionary<ArchetypeID, ArchetypeComponent>();
        IArchetypesSource source;

        public static Archetypes Find()
        {
            return Finder.FindOrThrow<Archetypes>();
        }

        public IDictionary<ArchetypeID, ArchetypeComponent> All { get { return all; } }

        public bool Initialized { get; private set; }

        public ulong Version { get; private set; }

        public void SetSource(IArchetypesSource source)
        {
            this.source = source;
            Clear();
        }

        /// Adds or replaces archetypes; the first call makes the provider initialized.
        public void Set(IEnumerable<ArchetypeComponent> archetypes)
        {
            foreach (var archetype in archetypes) all[archetype.ArchetypeID] = archetype;
            Initialized = true;
            Version++;
        }

        /// An archetype built from its attributes by the source's factory, not added to All.
        public ArchetypeComponent Create(ArchetypeID archetypeID, attributes.MutableAttributes attributes)
        {
            return source.Create(archetypeID, attributes);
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
