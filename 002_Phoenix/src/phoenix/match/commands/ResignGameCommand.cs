using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using phoenix.data;

namespace phoenix.match.commands {
  /// Resigns the current game, if it is the one given (CurrentMatch sends ResignGame once, or ends an observed game).
  public class ResignGameCommand : Command {
    readonly GameID gameID;

    public ResignGameCommand( GameID gameID ) {
      this.gameID = gameID;
    }

    protected override IEnumerator execute() {
      // A null ID never matches, so this resigns nothing unless the given game is still the
      // current one; an ID for an earlier game is ignored.
      var match = Finder.FindOrThrow<CurrentMatch>();
      if ( gameID != null && gameID == match.GameID ) {
        match.Resign();
      }
      yield break;
    }
  }
}
