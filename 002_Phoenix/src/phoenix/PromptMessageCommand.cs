/*
 * Shows a localized message in a prompt display for a set time. A static field tracks the running
 * prompt. A new command stops the previous one and waits a frame before claiming that slot. The
 * display runs as a separate inner command. When blocking is set, execute waits for that command
 * to complete; otherwise it returns while the prompt keeps showing.
 */
using System.Collections;
using UnityEngine;
using solnerex.core.commands;
using solnerex.core.localization;
using phoenix.command;
using phoenix.data.context;

namespace phoenix
{
	public class PromptMessageCommand : Command
	{
		public const string ContextName = "PromptMessageCommand";
		
		private const float defaultDurationSecs = 2.0f;
		
		/// <summary>
		/// Shared by all instances, and reset to null by runPromptCommand once its display loop
		/// ends.
		/// </summary>
		private static PromptMessageCommand currentlyRunningCommand = null;
		
		private readonly LocalizableText shownMessage;
		private readonly float durationSecs;
		/// <summary>
		/// Only the PromptMessage constructor sets this; the other constructor leaves it false,
		/// which makes the command non-blocking.
		/// </summary>
		private bool blocking;
		
		private bool stopped = false;

		[solnerex.core.match.commands.MessageCommandConstructorAttribute]
		public PromptMessageCommand( PromptMessage promptMessage )
		:this( promptMessage.Message, defaultDurationSecs )
		{
			this.blocking = promptMessage.Blocking;
		}

		public PromptMessageCommand( LocalizableText shownMessage, float durationSecs = defaultDurationSecs )
		{
			this.shownMessage = shownMessage;
			this.durationSecs = durationSecs;
		}

		protected override IEnumerator execute()
		{
			// If a previous coroutine is still running, stop it before starting this one
			if (currentlyRunningCommand != null)
			{
				currentlyRunningCommand.stop();
				// Gives the stopped prompt a frame in which its loop can see the stopped flag and
				// clean up.
				yield return null;
			}
			currentlyRunningCommand = this;
			
			var promptCommand = runPromptCommand().AsCommand();
			promptCommand.Execute(); //Needs to be playing before we wait

			if( blocking == true )
			{
				while( promptCommand.Completed == false )
				{
					yield return null;
				}
			}
		}
		
		private IEnumerator runPromptCommand()
		{
			var contextualPrompt = ContextObjectUtil.CreateContextObject( ContextName ).Add
				<PromptDisplay>( new PromptDisplay() );

			contextualPrompt.DisplayedText = shownMessage;
			
			// For example, with the default 2 seconds starting at time 10, the prompt stays until
			// time 12 or until stop() is called.
			float finishedTime = Time.time + durationSecs;
			while( !stopped && Time.time < finishedTime )
			{
				yield return null;
			}
			
			 // Every instance uses the same ContextName, so this removes the one shared prompt
			 // context.
			 ContextObjectUtil.CleanupContextObject( ContextName, true );
			
			currentlyRunningCommand = null;
		}

		private void stop()
		{
			stopped = true;
		}
	}
}
