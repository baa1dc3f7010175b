using System.Linq;
using JsonFx.Json;
using solnerex.core.match.selection.messages;
using solnerex.core.abilities;
using solnerex.core.match.ability;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection
{
    /// One action an entity may take in the offer (play, attack, an ability), with the targets it asks for and how good a
    /// choice the server hints the entity is.
    public class EntityAction
    {
        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("actionID")]
        public AbilityID ActionID;

        [JsonName("triggerType")]
        public AbilityTriggerType TriggerType;

        [JsonName("description")]
        public string Description;

        [JsonName("isCancel")]
        public bool IsCancel;

        [JsonName("targets"), JsonProperty(ItemConverterType = typeof(TypedMessageConverter))]
        public TargetInformation[] Targets = new TargetInformation[0];

        [JsonName("hint")]
        public TargetStrength Hint;

        /// The action as the action choice offers it, with the entities its targets may be.
        public SelectableAction SelectableAction
        {
            get
            {
                var targets = Targets.OfType<EntityListTargetInformation>().SelectMany(t => t.EntityList).Distinct().ToList();
                return new SelectableAction(ActionID, TriggerType, targets, IsCancel) { Description = Description };
            }
        }
    }
}
