/*
 * Tip resolver that judges a tip against the data the TipProvider has raised. Met first checks the
 * tip event's scene qualifiers. If they pass, it gathers the attributes of every raised entity
 * component and archetype component into one list and hands that list to the tip's predicate.
 * sceneConditionsMet compares each qualifier's scene with the current scene. For a current scene
 * listed in the lookup table, it defers to that scene's qualifier function.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.tips.behaviours;
using solnerex.core.tips.network.jsonTypes;
using solnerex.core.tips.resolvers;
using phoenix.tips.sceneQualifiers;
using UnityEngine;

namespace phoenix.tips
{
    internal class ViewCardResolver : BasicTipResolver
    {
        private readonly List<IAttribute> foundAttributes = new List<IAttribute>();

        /// <summary>
        /// Maps a scene to the function that judges a qualifier while that scene is current; only
        /// Playmat is registered.
        /// </summary>
        private readonly Dictionary<PhxScenes, System.Func<SceneStateTipQualifier, bool>> sceneQualifiers =
            new Dictionary<PhxScenes, System.Func<SceneStateTipQualifier, bool>>()
            {
                {PhxScenes.Playmat, PlaymatTipQualifier.Qualify}
            };

        public override bool Met()
        {
            bool met = false;
            // The list is a reused field, so without clearing it, attributes from earlier calls
            // would reach the predicate.
            foundAttributes.Clear();
            var tipProvider = Finder.FindOrThrow<TipProvider>();

            //find found match entities with our tip
            if(sceneConditionsMet(Data.TipEvent) == true)
            {
                var matchEntities = from data in tipProvider.RaisedData
                                    where data.Has<EntityComponent>()
                                    select data.GetOne<EntityComponent>();

                // The typed range variable casts each component to IEnumerable<IAttribute>, so its
                // attributes can be appended.
                var EntityAttributes = from IEnumerable<IAttribute> attributes in matchEntities select attributes;


                var data1 = from data in tipProvider.RaisedData
                            where data.Has<ArchetypeComponent>()
                            select data.GetOne<ArchetypeComponent>();

                var arch = from IEnumerable<IAttribute> attributes in data1 select attributes;

                foreach(var attribute in EntityAttributes)
                {
                    foundAttributes.AddRange(attribute);
                }

                foreach(var cosmeticAttributes in arch)
                {
                    foundAttributes.AddRange(cosmeticAttributes);
                }

                // With no attributes gathered, the predicate is never asked and the tip stays
                // unmet.
                if(foundAttributes.Count() > 0)
                {
                    met = Data.AssertPredicate(foundAttributes);
                }
            }

            return met;
        }

        /// <summary>
        /// Returns true when there is no event, no predicates or no qualifier list. Every qualifier
        /// that is not skipped overwrites the result, so the last such qualifier decides.
        /// </summary>
        private bool sceneConditionsMet(TipEvent tipEvent)
        {
            bool metSceneConditions = true;
            if(tipEvent != null &&
               tipEvent.Predicates != null &&
               tipEvent.Predicates.sceneQualifiers != null)
            {
                foreach(var sceneQualifier in tipEvent.Predicates.sceneQualifiers)
                {
                    PhxScenes scene = PhxScenesUtil.GetPhxSceneBySceneName(sceneQualifier.scene);
                    // The condition must contain an underscore; the part after the first one is
                    // the base condition, e.g. "x_notIn" gives "notIn".
                    if(sceneQualifier.condition.Contains("_") == false)
                    {
                        Debug.LogError("Cannot handle qualifier:" + sceneQualifier.condition);
                        continue;
                    }

                    string baseCondition = sceneQualifier.condition.Split('_')[1];
                    PhxScenes currentScene = PhxScenesUtil.GetCurrentPhxScene();

                    if(currentScene != scene)
                    {
                        // Outside the qualifier's scene, it passes only for "notIn". Inside the
                        // scene, the base condition is not consulted and the scene's function
                        // decides.
                        metSceneConditions = (baseCondition == "notIn");
                        continue;
                    }


                    System.Func<SceneStateTipQualifier, bool> qualifierResolver;
                    if(sceneQualifiers.TryGetValue(scene, out qualifierResolver) == true)
                    {
                        metSceneConditions = qualifierResolver(sceneQualifier);
                    }
                    else
                    {
                        // A current scene with no registered function logs an error and leaves the
                        // result from earlier qualifiers unchanged.
                        Debug.LogError("No sceneQualifer defined for scene :" + sceneQualifier.scene);
                        continue;
                    }
                }
            }

            return metSceneConditions;
        }
    }
}
