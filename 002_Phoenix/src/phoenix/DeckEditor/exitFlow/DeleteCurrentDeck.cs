/*
 * Deletes the edited deck from the server and waits for that command, but skips it when the
 * scene's deck ID equals the one built from Guid.Empty.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.deck.commands;
using solnerex.core.ids;
using System.Collections;
using System;


namespace phoenix.DeckEditor.exitFlow
{
	public class DeleteCurrentDeck : Command
	{
		protected override IEnumerator execute()
		{
			var deckeditorScene = Finder.FindOrThrow<DeckEditScene>();
			DeckID currentID = deckeditorScene.Model.DeckID;
			if (currentID != new DeckID(Guid.Empty))
			{
				var delete = new DeleteDeckFromServer(currentID);
				yield return CommandUtil.Execute(delete);
			}
		}
	}
}
