/*
 * Data component that holds one ability ID, set once in the constructor and read-only after that.
 */
using solnerex.core.data.composition;
using solnerex.core.abilities;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.data.Cards
{
    class SelectionRedirect : DataComponent
    {
        public readonly AbilityID Ability;

        public SelectionRedirect(AbilityID abilityStandIn)
        {
            this.Ability = abilityStandIn;
        }
    }
}
