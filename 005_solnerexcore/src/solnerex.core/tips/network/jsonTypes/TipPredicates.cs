using JsonFx.Json;

namespace solnerex.core.tips.network.jsonTypes
{
    /// What must hold for a tip's event to show it, and the icon it is shown with.
    public class TipPredicates
    {
        [JsonName("prefabName")]
        public string prefabName;

        /// <summary>
        /// There is no default here, so this is null when the JSON lacks it, unlike the values
        /// inside a qualifier.
        /// </summary>
        [JsonName("sceneQualifiers")]
        public SceneStateTipQualifier[] sceneQualifiers;

        [JsonName("attributePredicates")]
        public AttributePredicate[] attributePredicates;
    }
}
