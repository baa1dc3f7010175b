using solnerex.core.data.JSON;
using solnerex.core.match;
using solnerex.core.match.messages;
using JsonFx.Json;
using phoenix.ids;
using phoenix.match.messages.effects;
using System.Collections.Generic;

namespace phoenix.match.messages
{
    /// <summary>
    /// Exists so it can be upgraded as we make changes, as new json messages and types are created for the game.
    /// </summary>
    [SolnerexJsonMessageAttribute(false)]
    public class PhoenixSerializedGameState : SerializedGameState
    {
        /// <summary>
        /// Both maps stay null when the state carries none of these keys.
        /// </summary>
        [JsonName("currentAttackMap")]
        public Dictionary<EntityID, List<EntityID>> currentAttackMap = null;

        [JsonName("currentStackVFX")]
        public Dictionary<StackID, StackVFXInstance> currentStackVFX = null;
    }

    [System.Serializable]
    public class StackVFXInstance
    {
        [JsonName("source")]
        public EntityID source;
        [JsonName("targets")]
        public List<EntityID> targets;
        [JsonName("stackEffects")]
        public List<AbilityStackEffects> stackEffects;

        /// <summary>
        /// A public parameterless constructor lets the JSON reader create instances.
        /// </summary>
        public StackVFXInstance() { }
    }
}
