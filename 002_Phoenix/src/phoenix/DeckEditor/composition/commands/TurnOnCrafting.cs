/*
 * Command that raises the crafting tip when the ownership data is set to show owned cards, then
 * finishes at once without waiting on anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.settings.serverSettings.definitions;
using deckeditor.data;
using phoenix.DeckEditor.composition.renderer;
using phoenix.ui;
using solnerex.core.tips.behaviours;

namespace phoenix.DeckEditor.composition.commands {
	internal class TurnOnCrafting : Command {

		private readonly OwnershipData data;

		public TurnOnCrafting(OwnershipData data) {
			this.data = data;
		}


		protected override IEnumerator execute(){
			// With DoShowOwned false nothing is raised; FindOrThrow throws if no TipProvider can
			// be found.
			if (this.data.DoShowOwned) {
				Finder.FindOrThrow<TipProvider>().Raise("player_turns_on_crafting");
			}
			yield break;
		}
	}
}
