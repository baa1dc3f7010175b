/*
 * Carries one damage event, naming the damaged entity, the source and the amount, mapped to the
 * camelCase JSON keys given by JsonName, with a readable ToString for logs.
 */
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.match.messages.effects {
    [solnerex.core.data.JSON.SolnerexJsonEffectAttribute]
    public class DamageEffect : EffectMessage {
        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("damageSource")]
        public EntityID DamageSource;

        [JsonName("damageDealt")]
        public int DamageDealt;

        public override string ToString() {
            return string.Format("[DamageEffect] EntityID: {0}, DamageSource: {1}, DamageDealt: {2}", EntityID, DamageSource, DamageDealt);
        }
    }
}
