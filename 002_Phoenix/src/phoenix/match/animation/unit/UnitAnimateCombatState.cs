/*
 * Drives this unit's attack and defence Animator bools from the match's AttackEffects for the
 * subscribed entity. Every update clears a whole group of flags and then sets at most one of them,
 * so the animator sees at most one attack state and one defence state at a time. start turns the
 * component off when no AnimationMatchData is found, but it still requires an Animator and throws
 * without one.
 */
using solnerex.core;
using solnerex.core.match;
using phoenix.enums;
using UnityEngine;

namespace phoenix.match.animation.unit
{
    [RequireComponent(typeof(Animator))]
    class UnitAnimateCombatState : Subscriber<EntityComponent>
    {
        private static readonly int AttackingParam = Animator.StringToHash("Attacking");
        private static readonly int DefendingParam = Animator.StringToHash("Defending");
        private static readonly int AttackingWithKillerParam = Animator.StringToHash("AttackingWithKiller");
        private static readonly int DefendingFromKillerParam = Animator.StringToHash("DefendingFromKiller");
        private static readonly int DefendingFromRelicWeaponParam = Animator.StringToHash("DefendingFromRelicWeapon");

        private Animator animator;
        private AnimationMatchData match;
        

        protected override void start()
        {
            if (!Finder.TryFind(out match))
            {
                enabled = false;
            }

            animator = GameObjectUtil.GetComponentOrThrow<Animator>(this);
        }
        
        protected override void update()
        {
            updateAttackingParams();
            updateDefendingParams();
        }

        private void updateAttackingParams()
        {
            var effects = match.AttackEffects;
            // Resetting both flags first means a unit that stopped attacking drops back to no
            // attack flag; without it a true from an earlier frame would remain.
            animator.SetBool(AttackingParam, false);
            animator.SetBool(AttackingWithKillerParam, false);

            if (effects.IsAttacking(model.EntityID))
            {
                // Killer takes priority: an attacker with any killer effect gets only
                // AttackingWithKiller, not Attacking as well.
                if (effects.IsAttackingAnyWithSpecialType(model.EntityID,CombatEffectType.killer))
                {
                    animator.SetBool(AttackingWithKillerParam, true);
                }
                else
                {
                    animator.SetBool(AttackingParam, true);
                }
            }
        }

        
        private void updateDefendingParams()
        {
            var effects = match.AttackEffects;
            // All three defence flags are cleared for the same reason as the attack flags.
            animator.SetBool(DefendingParam, false);
            animator.SetBool(DefendingFromKillerParam, false);
            animator.SetBool(DefendingFromRelicWeaponParam, false);

            if (effects.IsDefending(model.EntityID))
            {
                // Defender priority is killer, then relic weapon, then plain; for example, a
                // defender facing both a killer and a relicweapon effect gets only
                // DefendingFromKiller.
                if (effects.IsDefendingAnyWithSpecialType(model.EntityID,CombatEffectType.killer))
                {
                    animator.SetBool(DefendingFromKillerParam, true);
                }
                else if (effects.IsDefendingAnyWithSpecialType(model.EntityID,CombatEffectType.relicweapon))
                {
                    animator.SetBool(DefendingFromRelicWeaponParam, true);
                }
                else
                {
                    animator.SetBool(DefendingParam, true);
                }
            }
        }
    }
}
