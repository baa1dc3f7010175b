/*
 * Button handler for the configured buy-in mode. If that mode's event has already left its Initial
 * state, the mode's launch command is executed directly. Otherwise a buy-in prompt for the mode is
 * displayed in the logged-in-session modal scope. An error is logged when no command exists.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using phoenix.command;
using phoenix.data.events;
using phoenix.enums;
using phoenix.events.data;
using phoenix.events.prompts;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;

namespace phoenix.events.renderers {
	internal class BuyInModeSelector : MonoBehaviour {
		[SerializeField]
		private BuyInData.Mode mode = BuyInData.Mode.Campaign;

		public void SetBuyIn() {
			GameModes gameMode = BuyInData.TranslateToGameMode(mode);
			EventState state = Finder.FindOrThrow<GameModeProvider>().GetStateForMode(gameMode);

			if (eventAlreadyInProgress(state, gameMode)) {
				Command command = CommonCommandsUtil.GenerateCommandForLaunchingGameMode(gameMode, state);
				if (command != null) {
					CommandUtil.Execute(command);
				} else {
					Debug.LogError("No command available for launching mode " + gameMode);
				}
			} else {
				BuyInPrompt prompt = getPrompt(mode);
				if (prompt != null) {
					CommandUtil.Execute(new DisplayPhoenixPrompt (PhoenixModalScope.LoggedInSession, prompt));
				}
			}
		}
		/// <summary>
		/// Only Forge, Draft, Gauntlet and Event have prompts. Any other mode logs an error and
		/// returns null, so SetBuyIn shows nothing.
		/// </summary>
		private BuyInPrompt getPrompt(BuyInData.Mode mode) {
			switch (mode) {
				case BuyInData.Mode.Forge:
					return new BuyInForgePrompt();
				case BuyInData.Mode.Draft:
					return new BuyInDraftPrompt();
				case BuyInData.Mode.Gauntlet:
					return new BuyInGauntletPrompt();
				case BuyInData.Mode.Event:
					return new BuyInEventsPrompt();
				default:
					Debug.LogError("Unsupported buy in type " + mode.ToString());
					return null;
			}
		}
		/// <summary>
		/// Only these four modes can count as in progress. Campaign, Ranked and Casual always take
		/// the prompt path, whatever their state.
		/// </summary>
		private static bool eventAlreadyInProgress(EventState state, GameModes gameMode) {
			var buyInModes = new List<GameModes>() {
				GameModes.Draft,
				GameModes.Forge,
				GameModes.Gauntlet,
				GameModes.Event 
			};

			return ( buyInModes.Contains(gameMode) && state.State != EventState.EventStatus.Initial ) ;
		}
	}
}
