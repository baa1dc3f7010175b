/*
 * Matches entities by controller. Start caches player 1's entity ID, and Applies is true when
 * playerOne equals whether player 1 controls the entity, so playerOne false matches every entity
 * player 1 does not control.
 */
using solnerex.core.match;
using phoenix.data;
using phoenix.renderer.configData;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class OwnershipEffectCondition : EffectCondition
    {
        private EntityID player1ID;
        
        [UnityEngine.SerializeField]
        private bool playerOne = true; 
        
        private void Start()
        {
            AnimationMatchData matchData;
            solnerex.core.Finder.FindOrThrow(out matchData);
            player1ID = matchData.Player1Entity.EntityID;
        }
        
        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            return playerOne == EntityUtil.ControlledBy(entity, player1ID);
        }
    }
}
