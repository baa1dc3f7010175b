/*
 * Removes the tutorial arrow named by the HideArrow action's handle and finishes in the same step,
 * throwing when no TutorialArrow can be found.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientActions;

namespace phoenix.eventTriggers.commands
{
	/// Takes the tutorial arrow of the action's handle away.
	public class HideArrowCommand : Command
	{
		private readonly HideArrow action;

		public HideArrowCommand(HideArrow action)
		{
			this.action = action;
		}

		protected override IEnumerator execute()
		{
			Finder.FindOrThrow<TutorialArrow>().RemoveArrow(action.Handle);
			yield break;
		}
	}
}
