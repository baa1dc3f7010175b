using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using phoenix.DeckEditor.exitFlow;
using phoenix.scenes;

namespace phoenix.DeckEditor {
	internal class UnsavedDeckChangesEndorser : SceneChangeHandler {

    //take a scene change request and if there are unsaved deck changes or a side deck is being edited, validate the deck builder exit
		protected override IEnumerator handle(SceneChangeRequest request) {
      var editDeckProvider = Finder.FindOrThrow<EditDeckProvider>();

      // Exit validation runs if either flag is set. With neither flag set, the scene change goes
      // ahead without a check.
      if (editDeckProvider.UnsavedChanges || DeckEditScene.Sidedecking) {
				yield return CommandUtil.Execute(new ValidateDeckBuilderExit(request, false));
			}
		}
	}
}
