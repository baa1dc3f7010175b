using solnerex.core.archetypes;
using UnityEngine;

namespace phoenix.rewards
{
    /// A scene object standing for one archetype (a card, a chest, a playmat...).
    public class ArchetypeObject : MonoBehaviour
    {
        public ArchetypeID ID { get; set; }
    }
}
