using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.enums;

namespace phoenix.data.Cards
{
    /// The statuses a card has in the match (stunned, aegis, killer...).
    public sealed class CardStatusData : DataComponent, IVersionedModel
    {
        static readonly Statuses[] none = new Statuses[0];
        readonly IAttribute<Statuses[]> statuses;

        public CardStatusData(IHasAttributes attributes)
        {
            statuses = attributes.GetAttribute(PhoenixAttributes.StatusList);
        }

        public Statuses[] CardStatuses { get { return statuses.Value ?? none; } }

        public ulong Version { get { return statuses.Version; } }
    }
}
