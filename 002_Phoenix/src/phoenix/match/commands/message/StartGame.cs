/*
 * Starts a new game of the match. The command waits until the playmat scene is current and
 * optionally shows the demo-mode controller map. It then records the game start on the current
 * match and shows an info prompt chosen by game mode before the avatar slide-in intro plays. Both
 * prompt helpers yield their prompt command so it is awaited before the intro, and both skip the
 * prompt when the match is reconnecting.
 */
using System;
using System.Collections;

using UnityEngine;

using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.commands;
using phoenix.demoMode;
using phoenix.match.effects;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using m = phoenix.match;

namespace phoenix.match.commands.message
{
	/// <summary>
	/// Process a StartGame effect by showing the game info prompt and the avatar intro for the new game.
	/// </summary>
	public class StartGame : Command
	{
		private int gameNumber;
		private GameID gameID;


		/// <summary>
		/// Message arg must have a non-null num field
		/// </summary>
		[MessageCommandConstructor]
		public StartGame( StartGameEffect msg ) : this( msg.GameID, msg.num ) {}

		/// <summary>
		/// Rejects a null game ID; the game number is stored as given.
		/// </summary>
		public StartGame( GameID gameID, int gameNumber )
		{
			if (gameID == null)
			{
				throw new ArgumentNullException();
			}

			this.gameNumber = gameNumber;
			this.gameID = gameID;
		}


		protected override IEnumerator execute()
		{
			// Wait until the playmat is loaded before showing the avatar.
			while (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.Playmat)
			{
				// Polls once per frame, with no time limit if the playmat scene never becomes
				// current.
				yield return null;
			}

			if (DemoMode.Activated && DemoMode.ShowControllerMap)
			{
				yield return new ShowDemoModeControllerMap();
			}

			var currentMatch = Finder.FindOrThrow<phoenix.data.CurrentMatch>();
			var avatarEffects = UnityEngine.Object.FindObjectOfType<match.data.AvatarEffects>();

			// Puzzle mode gets the game info prompt below; every other mode takes the boss fight
			// path.
			currentMatch.GameStarted(gameID, this.gameNumber);

			// Show Game Info
			if (currentMatch.Mode == enums.GameModes.Puzzle)
				yield return showPuzzleInfo(currentMatch);
			else
				yield return showBossFightInfo(currentMatch);

			// The intro is stepped only after the prompt command yielded above, so the slide-in
			// follows the prompt.
			System.Collections.IEnumerator introAnimation = avatarEffects.DisplayAvatarPresentSlideIn();
			while (introAnimation.MoveNext())
				yield return introAnimation.Current;
		}

		private static IEnumerator showBossFightInfo( phoenix.data.CurrentMatch currentMatch )
		{
			if (!currentMatch.Reconnecting)
			{
				// Waits each frame for the opponent entity, then adds an event rank for the
				// current mode to its composition before reading its avatar data.
				AnimationMatchData animMatchData = Finder.FindOrThrow<AnimationMatchData>();
				while( animMatchData.Player2Entity == null ) yield return null;

				DataComposition data = animMatchData.Player2Entity.Composition;
				data.Add( new Draft.datacomponents.EventRank( currentMatch.Mode ) );

				var avatarData = data.GetOne<match.data.player.AvatarData>();

				// The boss fight prompt is shown only when the opponent avatar has game text.
				if ( !string.IsNullOrEmpty( avatarData.AvatarGameText ) )
				{
					yield return new DisplayPhoenixPrompt( PhoenixModalScope.Playmat, new events.prompts.BossFightInfo( data ) );
				}
			}
		}

		private static IEnumerator showPuzzleInfo( phoenix.data.CurrentMatch currentMatch )
		{
			if (currentMatch.Reconnecting)
			{
				yield break;
			}

			// Waits for both the opponent entity and the playmat entity, because the prompt is
			// built from the avatar name and text and from the playmat's game image attribute.
			AnimationMatchData animMatchData = Finder.FindOrThrow<AnimationMatchData>();

			// We need to wait for the avatar name, the game image, player's decks
			while (animMatchData.Player2Entity == null || animMatchData.Entities.Playmat == null)
			{
				yield return null;
			}

			var gameInfoData = new DataComposition
			{
				new BasicName( animMatchData.Player2Entity.GetOne<match.data.player.AvatarData>().AvatarName ),
				new phoenix.data.basic.BasicDescription( animMatchData.Player2Entity.GetOne<match.data.player.AvatarData>().AvatarGameText ),
				new phoenix.data.basic.BasicImage( animMatchData.Entities.Playmat.GetAttribute<string>( attributes.PhoenixAttributes.GameImage ).Value )
			};

			yield return new DisplayPhoenixPrompt( PhoenixModalScope.Playmat, new events.prompts.GameInfo( gameInfoData ) );
		}
	}
}
