/*
 * Ends one game of a match. It locks interactions, plays the death animation for the losing
 * player, then clears the game timers and records the game end and winners in the current match
 * data. The timers and data are updated only after the animation coroutine has been stepped to
 * completion.
 */
using System;
using System.Collections;
using phoenix.match.commands.animation;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match.commands;
using solnerex.core.match.messages;
using phoenix.UI.prompt;
using phoenix.data;
using phoenix.animation;
using phoenix.match.data;
using phoenix.match.timer;

namespace phoenix.match.commands.message
{
	/// <summary>
	/// Update CurrentMatch data 
	/// </summary>
	public class EndMatchGame : Command
	{
		private readonly MatchGameEnded message;
		private int killedPlayer;
		private phoenix.data.CurrentMatch currentMatch;
		private GameTimersProvider timers;


		[MessageCommandConstructor]
		public EndMatchGame( MatchGameEnded message )
		{
			this.message = message;
		}


		protected override IEnumerator execute()
		{
			Finder.TryFind<phoenix.data.CurrentMatch>( out this.currentMatch );
			Finder.TryFind<match.timer.GameTimersProvider>( out this.timers );
			// Lock out interactions during avatar death animation
			this.currentMatch.StartEndingAnimation();

			// Animate avatar to die (we will unload playmat after this animation

			if( this.message.LoserMap.ContainsKey( currentMatch.Player1AccountID ) )
			{
				// Player 1 is the killed player only if their account ID is in the loser map. Any
				// other outcome plays the death on player 2.
				this.killedPlayer = 1;
			}
			else
			{
				this.killedPlayer = 2;
			}

			var avatarEffects = UnityEngine.Object.FindObjectOfType<global::phoenix.match.data.AvatarEffects>();
			IEnumerator Animation = avatarEffects.KillAvatar( this.killedPlayer );

			while( Animation.MoveNext() )
			{
				yield return Animation.Current;
			}

			// Stop all timers
			this.timers.Clear();

			// Update GameData
			this.currentMatch.GameEnded( message.GameID );

			this.currentMatch.SidedeckData.GetOne<phoenix.data.WinLossData>().UpdateWinners( this.message.winnerList );

			yield return null;
		}
	}
}
