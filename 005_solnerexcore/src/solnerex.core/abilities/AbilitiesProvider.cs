using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.abilities
{
    /// Every ability definition of the game by id.
    public class AbilitiesProvider : MonoBehaviour
    {
        readonly Dictionary<AbilityID, AbilityComponent> all = new Dictionary<AbilityID, AbilityComponent>();

        public IDictionary<AbilityID, AbilityComponent> All { get { return all; } }
    }
}
