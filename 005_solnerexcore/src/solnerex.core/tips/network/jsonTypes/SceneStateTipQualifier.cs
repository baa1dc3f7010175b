using JsonFx.Json;

namespace solnerex.core.tips.network.jsonTypes
{
    /// A condition of a tip on the scene shown ("<what>_in" / "<what>_notIn" with its values).
    public class SceneStateTipQualifier
    {
        [JsonName("scene")]
        public string scene;

        [JsonName("condition")]
        public string condition;

        /// <summary>
        /// Starts empty, so a qualifier read without values has none rather than null.
        /// </summary>
        [JsonName("values")]
        public string[] values = new string[0];
    }
}
