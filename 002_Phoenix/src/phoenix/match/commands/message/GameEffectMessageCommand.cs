/*
 * Accepts a GameEffectMessage through its message-command constructor but ignores it; execute ends
 * at once without yielding.
 */
using System.Collections;
using phoenix.animation.commands;
using phoenix.match.messages;
using UnityEngine;
using solnerex.core.commands;
using solnerex.core.match.commands;
using Command = solnerex.core.commands.Command;

namespace phoenix.match.commands.message
{
    public class GameEffectMessageCommand : Command
    {
		[MessageCommandConstructor]
		public GameEffectMessageCommand(GameEffectMessage msg)
		{}

		protected override IEnumerator execute()
		{
			yield break;
		}
	}
}
