/*
 * Exposes a player's ability to attack and defend and their current attack amount from live
 * attributes of the object it was built from, together with a combined version number.
 */
using System;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.enums;

namespace phoenix.match.data
{
    public sealed class PlayerGameStateData : DataComponent, IVersionedModel
    {
        private IAttribute<bool?> canAttack;
        private IAttribute<bool?> canDefend;
        private IAttribute<int?> attackAmount;

        public PlayerGameStateData(IHasAttributes attributes)
        {
            canAttack = attributes.GetAttribute<bool?>(PhoenixAttributes.PlayerCanAttack);
            canDefend = attributes.GetAttribute<bool?>(PhoenixAttributes.PlayerCanDefend);
            attackAmount = attributes.GetAttribute<int?>(PhoenixAttributes.CurrentAttackerAmount);
        }
        
        private PlayerGameStateData(PlayerGameStateData other)
        {
            canAttack = other.canAttack;
            canDefend = other.canDefend;
            attackAmount = other.attackAmount;
        }

        public bool CanAttack
        {
            get
            {
                var val = canAttack.Value;
                // A missing value reads as false, so an unset attribute means the player cannot
                // attack; CanDefend does the same.
                return val.HasValue ? val.Value : false;
            }
        }

        public bool CanDefend
        {
            get
            {
                var val = canDefend.Value;
                return val.HasValue ? val.Value : false;
            }
        }

        public int? AttackAmount
        {
            get { return attackAmount.Value; }
        }

        #region IVersionedModel Implementation
        public ulong Version
        {
            // The version is the sum of the three attribute versions: 2, 5 and 1 give 8, and a
            // bump of any one of them by one gives 9.
            get { return canAttack.Version + canDefend.Version + attackAmount.Version; }
        }
        #endregion

        #region Clone Implementation
        public override DataComponent Clone()
        {
            // The clone shares the same attribute objects, so it keeps reading the same live
            // values rather than a snapshot.
            return new PlayerGameStateData(this);
        }
        #endregion
    }
}
