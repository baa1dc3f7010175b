/*
 * One arrow command class serves both the ShowArrowWhileAttacking and ShowArrowWhileNotAttacking
 * actions, which differ only in the whileNotAttacking flag. Each action supplies at most one
 * entity ID: SingleOrDefault yields the default ID when there is none and throws when there is
 * more than one.
 */
using solnerex.core.match;
using solnerex.core.eventTriggers;
using phoenix.eventTriggers.clientActions;
using phoenix.match;
using solnerex.core;
using phoenix.match.layout;
using System.Linq;

namespace phoenix.eventTriggers.commands
{
	public sealed class ShowArrowWhileAttackingCommand : ShowArrowCommand
	{
		private readonly bool whileNotAttacking;

		private AttackEffects attacks;

		public ShowArrowWhileAttackingCommand(ShowArrowWhileNotAttacking action):this(action.WaitMilliseconds, action.Label, action.EntityIDs.SingleOrDefault(), true, action.Handle)
		{

		}

		public ShowArrowWhileAttackingCommand(ShowArrowWhileAttacking action):this(action.WaitMilliseconds, action.Label, action.EntityIDs.SingleOrDefault(), false, action.Handle)
		{

		}

		public ShowArrowWhileAttackingCommand(long delay, string text, EntityID target, bool whileNotAttacking, ArrowID arrowID):base(delay, text, target, arrowID)
		{
			this.whileNotAttacking = whileNotAttacking;
		}

		protected override void configure()
		{
			attacks = Finder.FindOrThrow<AnimationMatchData>().AttackEffects;
		}

		protected override bool arrowVisible()
		{
			// Example: with whileNotAttacking false, the arrow shows only while the target
			// attacks; with true, it shows only while the target does not attack. Relies on
			// configure having set attacks.
			return attacks.IsAttacking(arrowTarget) != whileNotAttacking;
		}
	}
}
