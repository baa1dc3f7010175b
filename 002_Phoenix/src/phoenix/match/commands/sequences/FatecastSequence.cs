/*
 * Snaps the fatecast card and then runs the sequence. The card comes from a MoveEntity command
 * found in the sequence, or else from a TriggerInitiationCommand. If that card sits in player 2's
 * hand, it is re-added to that hand before every contained command is stepped through in order.
 */
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using solnerex.core.match.selection.messages;
using phoenix.match.commands.message.effects;
using phoenix.match.commands.message.entities;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.rendererManagement;
using phoenix;
using UnityEngine;
using System.Linq.Expressions;

namespace phoenix.match.commands.sequences {
  public sealed class FatecastSequence : ContextSequenceCommand {
    [SequenceCommandConstructor("FatecastSequence")]
    public FatecastSequence( SequenceID id, string name, IList<Command> commands ) : base( id, name, commands )
    {
    }

    protected override IEnumerator executeSequence()
    {
      
      EntityID entityToSnap = null;
      
      var move = sequence.FindCommandRecursive<MoveEntity>();
      if ( move == null) 
      {
       var initiation = sequence.FindCommandRecursive<TriggerInitiationCommand>();
        if ( initiation != null) 
        {
          entityToSnap = initiation.EntityID;
        }
      } 
      else
      {
        entityToSnap = move.EntityID;
      }



      if (entityToSnap == null) {
        // A missing entity is only logged, and only in the editor; the commands still run.
        if( Application.isEditor ) {
          Debug.LogError("Could not identify fatecast entity.");
        }
      } else {
        var animationMatchData = AnimationMatchData.Find();
        var cardToSnap = animationMatchData.Entities.All[entityToSnap];
        if (cardToSnap.Parent == animationMatchData.Entities.Player2.Hand)
        {
          // The card is re-added to the hand it already belongs to, before any child command runs.
          cardToSnap.Parent.AddChild(cardToSnap);
        }
      }

      // Each child command's enumerator is drained in turn, and its steps are yielded to the
      // caller.
      for (var i = 0; i < sequence.Count; i++)
      {
        var sequenceCommand = sequence[i];
        while (sequenceCommand.MoveNext()) {
          yield return sequenceCommand.Current;
        }
      }
    }

    
  }
}
