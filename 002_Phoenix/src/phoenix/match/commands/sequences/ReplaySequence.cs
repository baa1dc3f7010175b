/*
 * Replays a sequence of commands while any pending selection is suspended. It sets Replaying,
 * stores and ends the current selection offer, and yields each command's steps. If a command
 * raises a new selection or the replay is canceled, the current command is interrupted and the
 * match view is rebuilt from the selection timeline. Afterwards the stored offer is offered again
 * if none is active, Replaying is cleared and playmat input is re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.commands;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.delorean;
using solnerex.core.match.selection;
using solnerex.core.match.sequence;
using solnerex.core.match.sequence.commands;
using solnerex.core.util;
using phoenix.animation;
using phoenix.match.animation;
using phoenix.match.data;
using phoenix.match.delorean;
using phoenix.match.selection.input;
using phoenix.match.targeting.stack;
using UnityEngine;
using solnerex.core;

namespace phoenix.match.commands.sequences {
  public sealed class ReplaySequence : ContextSequenceCommand {
    [SequenceCommandConstructor( "Replay" )]
    public ReplaySequence( SequenceID id, string name, IList<Command> commands ) : base( id, name, commands ) { }

    protected override IEnumerator executeSequence() {
      var replayState = Finder.FindOrThrow<ReplayState>();
      replayState.Replaying = true;

      var selection = Finder.FindOrThrow<Selection>();
      // The offer is stored before EndOffer so it can be offered again once the replay ends.
      replayState.SelectionMessage = selection.OfferMessage;
      selection.EndOffer();

      foreach( var command in sequence ) {

        // Checked between commands, so a cancel set elsewhere on ReplayState stops the replay
        // before the next command starts.
        if( replayState.Canceled ) {
          break;
        }

        foreach( var commandContext in command ) {
          // freeze if this command initiated a selection
          if( selection.OfferMessage != null )
          {
            replayState.SelectionMessage = selection.OfferMessage;
            selection.EndOffer();

            // A selection raised during the replay replaces the stored offer and cancels the rest
            // of the replay, so that selection is the one offered afterwards.
            replayState.Canceled = true;
          }

          if( replayState.Canceled ) {
            var receptor = command as IReceivesInterrupt;
            if( receptor != null ) receptor.Interrupted();
            break;
          }
          yield return commandContext;
        }
      }

      if( replayState.Canceled ) {
        // cleanupReplay clears Canceled as its last step, so the flag is false after a canceled
        // replay.
        var cleanup = cleanupReplay( replayState );
        while( cleanup.MoveNext() ) {
          yield return cleanup.Current;
        }
      }

      // Restore selection.
      if (selection.OfferMessage == null && replayState.SelectionMessage != null) {
        selection.BeginOffer(replayState.SelectionMessage);
      }

      replayState.Replaying = false;

      // unlock local player's gameplay disableSelectableCards
      var playmatInput = Finder.FindOrThrow<PlaymatInput>();
      if( playmatInput != null ) {
        playmatInput.SetInputAllowed( true );
      }
    }

    IEnumerator cleanupReplay( ReplayState replayState ) {

      // TemporallyEnforcedCommands in this sequence and in nested sequences are marked executed
      // before the view is rebuilt.
      var enforced = temporallyEnforced( this ).ToList();
      foreach( var c in enforced ) {
        c.MarkExecuted();
      }

      var selectionTimeline = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline();
      var animationMatchData = Finder.FindOrThrow<AnimationMatchData>();
      // Entities, stack effects and attack effects in the animation data are rebuilt from the
      // selection timeline; the stack visuals are cleared and pushed again in parallel.
      animationMatchData.Entities.Reinitialize( selectionTimeline.Entities.Playmat );
      var reinitStack = reinitializeStack( animationMatchData, selectionTimeline );
      foreach( var reinitContext in reinitStack ) {
        yield return reinitContext;
      }
      animationMatchData.AttackEffects.InitializeFrom( selectionTimeline.AttackMap );
      Finder.FindOrThrow<DeathPredictor>().ReconcileAll();

      replayState.Canceled = false;
    }

    static Command reinitializeStack( IMatchData animationMatchData, IMatchData selectionTimeline ) {
      var stackEffectManager = Finder.FindOrThrow<StackEffectManager>();
      stackEffectManager.RemoveAll();
      var buffs = animationMatchData.StackEffects.InitializeFrom( selectionTimeline.StackEffects );
      return new ExecuteParallel( buffs.Select( stackEffectManager.PushEffect ).Select( e => e.AsCommand() ) );
    }

    /// <summary>
    /// Recursive: a SequenceCommand contributes its own TemporallyEnforcedCommand matches plus
    /// those of every command in its Sequence, at any depth.
    /// </summary>
    static IEnumerable<TemporallyEnforcedCommand> temporallyEnforced( Command command )
    {
      var spawnerPlayCancellable = (command as SequenceCommand);
      var commands = command.Only()
        .OfType<TemporallyEnforcedCommand>();

      if( spawnerPlayCancellable != null ) {
        commands = commands.Concat( spawnerPlayCancellable.Sequence.SelectMany( temporallyEnforced ) );
      }

      return commands;
    }

  }
}
