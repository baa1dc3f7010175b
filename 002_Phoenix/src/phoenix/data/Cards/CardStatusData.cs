/*
 * Exposes a card's status list and suppressed-effect list, returning an empty array instead of
 * null when either attribute is unset, so callers can iterate without null checks. Version sums
 * both attributes' versions.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.enums;

namespace phoenix.data.Cards
{
    /// The statuses a card has in the match (stunned, aegis, killer...), and the effects suppressed on it (silenced...).
    public sealed class CardStatusData : DataComponent, IVersionedModel
    {
        /// <summary>
        /// Each list has one shared empty array that serves every unset read, so no new array is
        /// allocated per call.
        /// </summary>
        static readonly Statuses[] none = new Statuses[0];
        static readonly SuppressEffects[] noneSuppressed = new SuppressEffects[0];
        readonly IAttribute<Statuses[]> statuses;
        readonly IAttribute<SuppressEffects[]> suppressEffects;

        public CardStatusData(IHasAttributes attributes)
        {
            statuses = attributes.GetAttribute(PhoenixAttributes.StatusList);
            suppressEffects = attributes.GetAttribute(PhoenixAttributes.SuppressEffectList);
        }

        public Statuses[] CardStatuses { get { return statuses.Value ?? none; } }

        public SuppressEffects[] SuppressEffects { get { return suppressEffects.Value ?? noneSuppressed; } }

        public ulong Version { get { return statuses.Version + suppressEffects.Version; } }
    }
}
