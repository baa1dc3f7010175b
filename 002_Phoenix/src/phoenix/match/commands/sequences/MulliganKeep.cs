/*
 * Handles a mulligan keep. When the sequence's controlling player is player 1, it runs
 * MulliganControl.ClearAndMove to completion and forwards its yields; for any other player it does
 * nothing.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using phoenix.attributes;
using System.Collections;
using System.Collections.Generic;
using phoenix;
using phoenix.match.animation;

namespace phoenix.match.commands.sequences {
  public sealed class MulliganKeep : ContextSequenceCommand {
    [SequenceCommandConstructor("MulliganKeep")]
    public MulliganKeep( SequenceID id, string name, IList<Command> commands ) : base( id, name, commands ) { }

    protected override IEnumerator executeSequence() {

      var controllingPlayerID = GetAttribute( PhoenixAttributes.ControllingPlayer).Value;

      var matchData = Finder.FindOrThrow<AnimationMatchData>();
      // The ID is compared with the player 1 entity from the animation match data, and the
      // sequence's own child commands are not stepped through here.
      if( controllingPlayerID == matchData.Player1Entity.EntityID ) {
        var mulliganControl = MulliganControl.Find();

        var clearThenMove = mulliganControl.ClearAndMove();
        while( clearThenMove.MoveNext() )
          yield return clearThenMove.Current;
      }

    }

  }
}
