using solnerex.core.match.selection.messages;

namespace solnerex.core.match.selection
{
    /// A choice of entities for which the server hints how good a target each is.
    public interface IHintedEntitySelection : IEntityListSelection
    {
        TargetStrength HintStrength(EntityID entity);
    }
}
