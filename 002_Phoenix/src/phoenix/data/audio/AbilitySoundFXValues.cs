using System;
using JsonFx.Json;

namespace phoenix.data.audio
{
    /// The sounds of one target of an ability on the stack: as it is cast, as it flies and as it resolves.
    [Serializable]
    public class AbilitySoundFXValues
    {
        [JsonName("source")]
        public string SourceSound;

        [JsonName("projection")]
        public string ProjectileSound;

        [JsonName("resolution")]
        public string ResolutionSound;
    }
}
