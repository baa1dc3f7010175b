using UnityEngine;

namespace solnerex.core.match.data
{
    /// Holds the entities of the game being shown, from its start until the match ends.
    public class EntitiesProvider : MonoBehaviour
    {
        public PhoenixEntities Entities { get; private set; }

        public static EntitiesProvider Find()
        {
            return Finder.FindOrThrow<EntitiesProvider>();
        }

        public void Initialize(PhoenixEntities entities)
        {
            Entities = entities;
        }

        public void Clear()
        {
            if (Entities != null) Entities.Clear();
            Entities = null;
        }
    }
}
