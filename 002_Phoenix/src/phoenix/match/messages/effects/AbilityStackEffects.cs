/*
 * Holds three effect names for an ability on the stack, read from the JSON keys sourceEffect,
 * projection and resolution.
 */
using System;
using JsonFx.Json;

namespace phoenix.match.messages.effects
{
    [Serializable]
    public class AbilityStackEffects
    {
        [JsonName("sourceEffect")]
        public string CastEffect;

        [JsonName("projection")]
        public string ProjectileEffect;

        [JsonName("resolution")]
        public string ResolveEffect;
    }
}
