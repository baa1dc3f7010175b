/*
 * A failable command that tries to select one entity in the current entity-list choice. It checks
 * that a choice and the entity exist, then runs FireSelectionTrigger inline. Because the trigger
 * may have changed the choice, it re-checks the choice before selecting. Each failure is recorded
 * for Status rather than thrown.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.selection;
using System;
using System.Collections;

namespace phoenix.match.selection.commands
{
  /// <summary>
  /// Command responsible for attempting to select an entity in the selection. Pops up a selection dialog if the selection can be refined.
  /// </summary>
  public class TrySelectEntity : Command, IFailable
  {
    /// <summary>
    /// Codes start at 1 and are cast to ErrorInfo. The missing-entity case records an exception
    /// instead of a code.
    /// </summary>
    public enum ErrorCode
    {
      NoSelectionAvailable = 1,
      SelectionTriggerDenied,
      EntityNotInSelection,
      SelectionDisappeared
    }

    /// <param name="entityId">The entity id of the entity to select.</param>
    public TrySelectEntity(EntityID entityId)
    {
      this.entityId = entityId;
      this.internalErrorInfo = ErrorInfo.NONE;
      // The entity set and the Selection are captured when the command is built. The current
      // choice is re-read on every access through entitySelection.
      this.entities = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities;
      this.selection = Finder.FindOrThrow<Selection>();
    }

    private IEntityListSelection entitySelection
    {
      get { return selection.CurrentChoice as IEntityListSelection; }
    }

    public ErrorInfo Status()
    {
      return internalErrorInfo;
    }

    protected override IEnumerator execute()
    {
      if (this.entities == null || this.entities.All == null || entitySelection == null)
      {
        internalErrorInfo = (ErrorInfo)(int)ErrorCode.NoSelectionAvailable;
        yield break;
      }

      if (!this.entities.All.ContainsKey(entityId))
      {
        internalErrorInfo = (ErrorInfo)new InvalidOperationException("Tried to select an entity that does not exist.");
        yield break;
      }

      // Stepping the inner command's enumerator passes its steps through this command, so the
      // trigger finishes before the checks below.
      FireSelectionTrigger selectionTriggerCommand = new FireSelectionTrigger(this.entityId);
      while (selectionTriggerCommand.MoveNext()) yield return selectionTriggerCommand.Current;

      if (selectionTriggerCommand.SelectionTrigger.Denied)
      {
        internalErrorInfo = (ErrorInfo)(int)ErrorCode.SelectionTriggerDenied;
      }
      else if (entitySelection == null)
      {
        internalErrorInfo = (ErrorInfo)(int)ErrorCode.SelectionDisappeared; // An effect might remove this available entity from the Selection
      }
      else if (!entitySelection.AvailableSelections.Contains(entityId))
      {
        internalErrorInfo = (ErrorInfo)(int)ErrorCode.EntityNotInSelection;
      }
      else
      {
        entitySelection.Select(this.entityId);
      }
    }

    /// <summary>
    /// Starts as ErrorInfo.NONE and keeps that value when the selection succeeds.
    /// </summary>
    private ErrorInfo internalErrorInfo;

    private readonly EntityID entityId;
    private readonly Entities entities;
    private readonly Selection selection;
  }
}
