/*
 * Applies when the entity is controlled by the active player. The active player is compared with
 * each account ID of the current match, and control is then checked through EntityUtil. An active
 * player that matches neither ID makes the condition false for every entity.
 */
using phoenix.data;
using phoenix.renderer.configData;
using solnerex.core;
using solnerex.core.match;

namespace phoenix.match.persistedEffects.conditions
{
    public class OwnersTurnCondition : EffectCondition
    {
        private AnimationMatchData animMatchData;
        private CurrentMatch currentMatch;

        private void Start()
        {
            Finder.FindOrThrow(out animMatchData);
            Finder.FindOrThrow(out currentMatch);
        }

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            return (animMatchData.ActivePlayer == currentMatch.Player1AccountID && EntityUtil.ControlledByPlayer1(entity, animMatchData)) ||
                   (animMatchData.ActivePlayer == currentMatch.Player2AccountID && EntityUtil.ControlledByPlayer2(entity, animMatchData));
        }
    }
}
