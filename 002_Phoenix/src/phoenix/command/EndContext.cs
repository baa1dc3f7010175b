/*
 * Command that cleans up the named context object through ContextObjectUtil, passing true, and
 * finishes on its first step.
 */
using System.Collections;
using solnerex.core.commands;

namespace phoenix.command
{
	public class EndContext : Command
	{
		private readonly string contextName;
		public EndContext(string contextName)
		{
			this.contextName = contextName;
		}

		protected override IEnumerator execute()
		{
			ContextObjectUtil.CleanupContextObject(contextName, true);

			yield break;
		}
	}
}
