/*
 * Command that creates the named context object through ContextObjectUtil and finishes on its
 * first step.
 */
using System.Collections;
using solnerex.core.commands;

namespace phoenix.command
{
	public class CreateContext : Command
	{
		private readonly string contextName;
		public CreateContext(string contextName)
		{
			this.contextName = contextName;
		}

		protected override IEnumerator execute()
		{
			ContextObjectUtil.CreateContextObject(contextName);

			yield break;
		}
	}
}
