using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.abilities
{
    /// The data component of an ability definition: its id and the attributes (game text...) the server defines it with.
    public class AbilityComponent : DataComponent, IHasAttributes
    {
        public AbilityComponent(AbilityID abilityID, ReadOnlyAttributes attributes)
        {
            AbilityID = abilityID;
            Attributes = attributes;
        }

        public AbilityID AbilityID { get; private set; }

        public ReadOnlyAttributes Attributes { get; private set; }

        public IAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return Attributes.GetAttribute(definition);
        }
    }
}
