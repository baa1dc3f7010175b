/*
 * Drives the Animator's "UnblockedAttack" bool for an entity: it is true only while the entity is
 * attacking and not blocked. Attack effects come from AnimationMatchData found at start. Without
 * that data, dirtyUpdate does nothing.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.match;
using phoenix.match;

namespace phoenix.cards.renderComponents {
	[RequireComponent( typeof( Animator ) ) ]
	sealed class UnblockedStatus : VersionedSubscriber<EntityComponent> {
		static readonly int unblockedAttackHash = Animator.StringToHash( "UnblockedAttack" );
		AttackEffects attacks;
		Animator animator;

		protected override void start() {
			base.start();

			var matchData = Finder.TryFind<AnimationMatchData>();
			if( matchData ) {
				attacks = Finder.FindOrThrow<AnimationMatchData>().AttackEffects;
				animator = GetComponent<Animator>();
			}
		}

		protected override void dirtyUpdate() {
			if( attacks != null ) {
				var attacking = attacks.IsAttacking( model.EntityID );
				var blocked = attacking && ! attacks.IsBlocked( model.EntityID );

				animator.SetBool( unblockedAttackHash, blocked );
			}
		}

		/// <summary>
		/// Adds the attack effects' version, so attack or block changes also trigger dirtyUpdate.
		/// </summary>
		protected override ulong version { get { return base.version + (attacks != null ? attacks.Version : 0); } }
	}
}
