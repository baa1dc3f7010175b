/*
 * A reward that is either a card archetype or an amount of currency, depending on which
 * constructor is used. The archetype constructor keeps Count at 1 and Currency at PhoenixBux and
 * sets IsArchetype. The currency constructor leaves Archetype at its default and IsArchetype
 * false.
 */
using solnerex.core.archetypes;
using phoenix.commerce;
using phoenix.data.rewards;

namespace phoenix.rewards
{
    public class RewardNode
    {
        public ArchetypeID Archetype;
        public int Count = 1;
        public CurrencyTypes Currency = CurrencyTypes.PhoenixBux;

        private bool isArchetype;

        public RewardNode(ArchetypeID id)
        {
            Archetype = id;
            isArchetype = true;
        }

        public RewardNode(PhoenixCurrencyReward currency)
        {
            Currency = currency.rewardCurrency;
            Count = currency.RewardAmount;
        }

        public bool IsArchetype
        {
            get { return isArchetype; }
            private set { isArchetype = value; }
        }

        public override string ToString()
        {
            return string.Format("[RewardNode] ArchetypeID {0}, Currency {1}, Count {2}", Archetype, Currency, Count);
        }
    }
}
