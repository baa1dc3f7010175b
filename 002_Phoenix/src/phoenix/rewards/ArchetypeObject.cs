using solnerex.core.archetypes;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.rewards
{
    /// A scene object standing for one archetype (a card, a chest, a playmat...).
    public class ArchetypeObject : MonoBehaviour, IVersionedModel
    {
        private ArchetypeID id;

        public ArchetypeID ID
        {
            get { return id; }
            // Every set bumps Version, even with the same ID, so readers of the versioned model
            // see a change.
            set { id = value; Version++; }
        }

        public ulong Version { get; private set; }
    }
}
