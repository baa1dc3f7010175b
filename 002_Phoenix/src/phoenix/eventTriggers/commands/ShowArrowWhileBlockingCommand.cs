/*
 * An arrow command whose arrow is visible only while the match's attack effects report defenders.
 * It draws one layer above the base arrow layer. The attack effects are fetched in configure,
 * before visibility is checked.
 */
using phoenix.match;
using solnerex.core;
using phoenix.eventTriggers.clientActions;
using UnityEngine;

namespace phoenix.eventTriggers.commands {
	public sealed class ShowArrowWhileBlockingCommand : ShowArrowAtPositionCommand{
		AttackEffects attacks;

		public ShowArrowWhileBlockingCommand(ShowArrowWhileBlockerDeclared action, Vector3 position) : base(position, 0, action.Handle) {

		}

		protected override void configure() {
			attacks = Finder.FindOrThrow<AnimationMatchData> ().AttackEffects;
		}

		protected override bool arrowVisible() {
			return attacks.HasDefenders ();
		}

		protected override int arrowLayer {
			get { return base.arrowLayer + 1; }
		}
	}
}
