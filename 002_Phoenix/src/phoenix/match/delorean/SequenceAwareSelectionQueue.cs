/*
 * Feeds game messages into the selection model and runs the selection command that each message
 * yields, skipping every message between the start and the stop of a Replay sequence. Only one
 * selection command runs at a time, and enqueuing while it is incomplete throws.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.delorean;
using solnerex.core.match.messages;
using solnerex.core.match.selection.messages;
using solnerex.core.match.sequence;
using solnerex.core.match.sequence.messages;
using UnityEngine;

namespace phoenix.match.delorean
{
  class SequenceAwareSelectionQueue : IDeloreanExecutionQueue
  {
    readonly HashSet<string> ignoredSequences = new HashSet<string> { "Replay" };
    /// <summary>
    /// Only one skipped sequence is tracked, so a second Replay start overwrites the first.
    /// </summary>
    SequenceID ignoredSequence;

    readonly ISelectionCommandParser commands;
    readonly CommandExecutor executor;
    readonly ISelectionModel model;

    Command blocker;

    public SequenceAwareSelectionQueue( ISelectionModel model, CommandExecutor executor, ISelectionCommandParser commands )
    {
      if (model == null) {
        throw new ArgumentNullException("SelectionModel can't be null.");
      }
      if (executor == null) {
        throw new ArgumentNullException("CommandExecutor can't be null.");
      }
      if (commands == null) {
        throw new ArgumentNullException("CommandParser can't be null.");
      }

      this.model = model;
      this.executor = executor;
      this.commands = commands;
    }

    /// <summary>
    /// False once the last selection command has completed, or when the last processed message
    /// produced no command.
    /// </summary>
    public bool Blocking => blocker != null && !blocker.Completed;

    public void Enqueue( IGameMessage message )
    {
      ErrorInfo error;
      Enqueue( message, out error );
      // Rethrows an exception reported through ErrorInfo.
      if (error.Exception != null) {
        throw error.Exception;
      }
    }

    public void Enqueue( IGameMessage message, out ErrorInfo error )
    {
      var seqMsg = message as SequenceMessage;
      error = ErrorInfo.NONE;

      var start = message as StartSequence;
      // The StartSequence itself is skipped, because ignoredSequence is set before the check
      // below. The matching StopSequence, unwrapped from its SequenceMessage, clears it and is
      // then applied.
      if( start != null && ignoredSequences.Contains( start.Name ) ) {
        ignoredSequence = start.SequenceID;
      }

      if( seqMsg != null )
      {
        var stop = seqMsg.Msg as StopSequence;
        if( stop != null && stop.SequenceID == ignoredSequence ) {
          ignoredSequence = null;
        }
      }
      
      if( ignoredSequence == null ) {
        if( Blocking )
        {
          throw new InvalidOperationException( string.Format( "Selectin queue is locked by {0}, cannot enqueue {1}.", blocker, message ) );
        }

        if( seqMsg != null )
        {
          // Sequence-wrapped messages are unwrapped, so the model and the parser see the inner
          // message.
          message = seqMsg.Msg;
        }

        var serialized = message as SerializedGameState;
        // The first SerializedGameState initializes the model and is still passed to Apply
        // afterwards.
        if( serialized != null && !model.Initialized )
        {
          model.Initialize( serialized );
        }
        model.Apply( message );

        Command cmd;
        if( message is SelectionMessage )
        {
          cmd = commands.GetCommand( (SelectionMessage)message );
        }
        else if( message is SelectionFinished )
        {
          cmd = commands.GetCommand( (SelectionFinished)message );
        }
        else {
          cmd = null;
        }
        // blocker is replaced on every processed message and becomes null when no command is
        // produced.
        blocker = cmd;

        if( blocker != null )
        {
          executor.Execute( blocker );
        }
      }
    }
  }
}
