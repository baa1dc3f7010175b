/*
 * When executed, sends a ResignMatch message for the given game through the session provider.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.messages.outgoing;
using solnerex.core.session;

namespace phoenix.match.commands {
  public class ResignMatchCommand : Command {
    readonly SessionProvider sessionProvider;
    readonly GameID gameID;

    public ResignMatchCommand( GameID gameID ) {
      // The provider is resolved at construction, so creating the command throws if no
      // SessionProvider exists.
      sessionProvider = Finder.FindOrThrow<SessionProvider>();
      this.gameID = gameID;
    }

    protected override IEnumerator execute() {
      sessionProvider.Write( new ResignMatch( gameID ) );
      yield break;
    }
  }
}
