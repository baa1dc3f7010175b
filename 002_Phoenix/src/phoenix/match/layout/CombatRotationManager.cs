/*
 * Turns an attacking card to face its defender and eases every other card back to a remembered
 * starting rotation. Rotation data is stored per entity. CardStateLayer calls UpdateState once per
 * visible card each frame, and UpdateState picks RotateInCombat or RotateToInitial. Both end in
 * RotateTo, which advances a slerp fraction by elapsed time and writes the result into the card's
 * render transform. RemoveEntity drops an entity's data when its card goes away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.data;
using phoenix.data.Cards;

namespace phoenix.match.layout
{
	public class CombatRotationManager
	{
		//Exposed variable
        public float MovementTowardRotationSpeed;
        public float ReturnToInitialRotationSpeed;

        //Required variables
		private AnimationMatchData match;
        private RendererManager manager;

        //Memory based storage of card rotations.
        //Used to support our in combat rotations
        private Dictionary<EntityID, SimpleUnitRotationData> UnitRotations = new Dictionary<EntityID, SimpleUnitRotationData>();

        /// <summary>
        /// The match and renderer manager are looked up only once, when this object is built.
        /// </summary>
        public CombatRotationManager()
        {
            Finder.TryFind(out match);
            Finder.TryFind(out manager);
        }

        public void UpdateState(EntityComponent cardEntity, VisibilityConfiguration visualConfig, IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            var id = cardEntity.EntityID;

            //Add the source rotation for reversal
            if (!UnitRotations.ContainsKey(id))
            {
                UnitRotations.Add(id, new SimpleUnitRotationData(null, Quaternion.identity, Quaternion.identity, 0f, null, null));
            }
            else
            {
                // If an entry exists but has no starting rotation yet, the current render rotation
                // is captured once and kept from then on.
                if(!UnitRotations[id].StartingRotation.HasValue)
                {
                    UnitRotations[id].StartingRotation = visualConfig.Transform.rotation;
                }
            }

            // An attacker whose defender lookup returns null gets no rotation change this frame.
            if (match.AttackEffects.IsAttacking(id))
            {
                var defenderID = match.AttackEffects.GetFirstDefenderByAttacker(id);
                if (defenderID != null)
                {
                    var defender = match.Entities.All[defenderID];
                    // The attacker faces its target only while the attack has not landed and the
                    // target is not a player. After the attack, or against a player, it turns
                    // back.
                    if (!defender.IsPlayer() && !match.AttackEffects.HasAttackerAttacked(id))
                    {
                        RotateInCombat(cards, cardEntity, defender, visualConfig);
                    }
                    else
                    {
                        RotateToInitial(cardEntity, visualConfig);
                    }
                }
            }
            else
            {
                RotateToInitial(cardEntity, visualConfig);
            }
        }

        /// <summary>
        /// Called when a card's animation object is destroyed, so a reappearing ID starts with
        /// fresh rotation data.
        /// </summary>
        public void RemoveEntity(EntityID id)
        {
            UnitRotations.Remove(id);
        }


        /// <summary>
        /// Rotates the card back toward its starting rotation, if one is known.
        /// </summary>
        private void RotateToInitial(EntityComponent entity, VisibilityConfiguration visConfig)
        {
            if(UnitRotations[entity.EntityID].StartingRotation.HasValue)
            {
                RotateTo(entity, visConfig, UnitRotations[entity.EntityID].StartingRotation.Value, ReturnToInitialRotationSpeed);
            }
        }

        /// <summary>
        /// Rotates the attacking card to face its defender.
        /// </summary>
        private void RotateInCombat(IDictionary<DataComposition, VisibilityConfiguration> cards, EntityComponent attacker, EntityComponent defender, VisibilityConfiguration attVisConfig)
        {
            var defVisConfig = getConfig(cards, defender);
            var defenderVisConfig = defVisConfig;
            // The sign is +1 for units controlled by Player1 and -1 otherwise. For example, with
            // the defender 5 units along +z, a Player1 attacker looks along +z and any other
            // attacker looks along -z.
            int atkMulti = attacker.GetOne<EntityInPlayData>().ControllingPlayer == match.Player1Entity.EntityID ? 1 : -1;
            int defMulti = defender.GetOne<EntityInPlayData>().ControllingPlayer == match.Player1Entity.EntityID ? 1 : -1;

            // Zeroing y keeps the turn about the vertical axis only.
            Vector3 orientAmount = (defenderVisConfig.Transform.position - attVisConfig.Transform.position).normalized * atkMulti;
            orientAmount.y = 0;

            Vector3 orientAmountOthers = (attVisConfig.Transform.position - defenderVisConfig.Transform.position).normalized * defMulti;
            orientAmountOthers.y = 0;

            // When the two cards share a horizontal position, both direction vectors are zero, so
            // identity is used instead of passing a zero vector to LookRotation.
            Quaternion lookRotation = orientAmountOthers == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(orientAmount);
            UnitRotations[attacker.EntityID].Final = lookRotation;

            RotateTo(attacker, attVisConfig, UnitRotations[attacker.EntityID].Final, MovementTowardRotationSpeed);
        }

        private void RotateTo(EntityComponent entity, VisibilityConfiguration visConfig, Quaternion target, float speed)
        {
            // RotationStep is the slerp fraction. For example, speed 2 at 60 fps adds about 0.033
            // per frame and reaches 1 after about 30 frames. Slerp clamps values above 1.
            UnitRotations[entity.EntityID].RotationStep += Time.deltaTime * speed;
            visConfig.Transform.rotation = Quaternion.Slerp(UnitRotations[entity.EntityID].Current, target, UnitRotations[entity.EntityID].RotationStep);
            // Unity's quaternion equality is approximate. On reaching the target, Current becomes
            // the target and the step resets, so the next turn starts from there.
            if (visConfig.Transform.rotation == target)
            {
                UnitRotations[entity.EntityID].Current = target;
                UnitRotations[entity.EntityID].RotationStep = 0;
            }
        }

        /// <summary>
        /// If the renderer passed no configuration for this card, a new one from the manager's
        /// ConfigFactory is stored into the shared dictionary and returned.
        /// </summary>
        protected VisibilityConfiguration getConfig(IDictionary<DataComposition, VisibilityConfiguration> cards, DataComposition card)
        {
            if (!(cards.ContainsKey(card)))
            {
                cards[card] = manager.ConfigFactory.GetConfiguration();
            }
            return cards[card];
        }

	}
}
