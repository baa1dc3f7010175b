/*
 * Shows a two-button prompt asking whether to stop being observable. On confirmation it turns off
 * the local IsObservable preference and sends SetObservableStatus(false) through the session.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using phoenix.match.messages.outgoing;
using phoenix.preferences;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using solnerex.core.session;

namespace phoenix.match.commands {
  public class ObserverDialogCommand : Command {
    
    protected override IEnumerator execute() {
      var prompt = new BinaryPrompt( "observer.kick.body.label", "deckbuilder.dialog.cancelbutton", "deckbuilder.dialog.confirm", "observer.kick.header.label" );
      yield return new DisplayPhoenixPrompt( PhoenixModalScope.LoggedInSession, prompt );

      // Result is read only after the prompt coroutine has finished, so it holds the player's
      // choice.
      if( prompt.Result ) {
        Prefs.Instance.IsObservable.Set( false );
        Finder.FindOrThrow<SessionProvider>().Write( new SetObservableStatus( false ) );
      }
    }
  }
}
