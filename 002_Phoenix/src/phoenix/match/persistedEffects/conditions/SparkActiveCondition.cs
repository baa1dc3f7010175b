/*
 * Applies to an entity whose card data lists the Spark game term while its controlling player's
 * Sparked attribute is true. The player is looked up in the animation match data found at Start.
 */
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.renderer.configData;
using solnerex.core;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class SparkActiveCondition : EffectCondition
    {
        private AnimationMatchData animMatchData;

        private const string SparkGameTermName = "Spark";

        private void Start()
        {
            Finder.FindOrThrow(out animMatchData);
        }

        public override bool Applies(solnerex.core.match.EntityComponent entity, PhoenixMatchConfiguration config)
        {
            var controllingPlayerId = entity.GetOne<EntityInPlayData>().ControllingPlayer;
            solnerex.core.match.EntityComponent controllingPlayer;
            // If the controlling player is not among the known entities, the condition is false
            // regardless of keywords. A null Sparked value also counts as false.
            if (!animMatchData.Entities.All.TryGetValue(controllingPlayerId, out controllingPlayer))
                return false;
            
            return entity.Composition.GetOne<HangerData>().KeywordsAndGameTerms.Contains(SparkGameTermName) && (controllingPlayer.GetAttribute<bool?>(PhoenixAttributes.Sparked).Value ?? false);
        }
    }
}
