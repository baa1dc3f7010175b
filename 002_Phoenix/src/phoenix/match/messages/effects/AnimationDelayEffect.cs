using solnerex.core.data.JSON;

namespace phoenix.match.messages.effects
{
    /// A pause in the game's animations, in units of a second.
    [SolnerexJsonEffect]
    public class AnimationDelayEffect : EffectMessage
    {
        /// <summary>
        /// A float, so fractions of a second such as 0.5 are allowed.
        /// </summary>
        [JsonFx.Json.JsonName("duration")]
        public float Duration;
    }
}
