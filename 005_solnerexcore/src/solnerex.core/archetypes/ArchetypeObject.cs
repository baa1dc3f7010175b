using UnityEngine;

namespace solnerex.core.archetypes
{
    /// A scene object standing for one archetype (a card, a chest...).
    public class ArchetypeObject : MonoBehaviour
    {
        public ArchetypeID ID { get; set; }
    }
}
