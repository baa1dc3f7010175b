using System;
using System.Collections;
using phoenix.match.selection;
using phoenix.match.selection.input;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using phoenix.match.data;
using phoenix.match.messages.components;
using solnerex.core.match.selection;

namespace phoenix
{
  /// <summary>
  /// Manages the visuals for the replay button.
  /// </summary>
  /// <remarks>Many comparisons to null invoke the memory intensive UnityEngine.Object comparator.  
  /// Be careful not to implicitly invoke the comparator on the Update Loop.</remarks>
  public class ToggleReplayFromInput : MonoBehaviour
  {
    private ToggleSelectAllAttackers selectAttackers;

    /// <summary>
    /// Last seen Replaying value, so Update acts only when it changes.
    /// </summary>
    private bool cachedReplayStateReplaying;
    private ReplayState replayState;
    private Selection selection;
    private bool toggling;

    [SerializeField] private Toggle speedControlsToggle;

    public bool ReplayStarted { get; private set; }

    //-------------------------------- unity ------------------------------------------
    private void Start()
    {
      Finder.FindOrThrow(out selectAttackers);
      Finder.FindOrThrow(out replayState);
      Finder.FindOrThrow(out selection);
    }

    private void Update()
    {     
      // This is primarily for click and drag, but it also covers keyboard (via the toggle) and any
      // other way that we might stop it
      if (replayState != null && cachedReplayStateReplaying != replayState.Replaying)
      {
        // ReplayStarted is cleared whenever replaying stops by any route, not only through
        // ToggleReplay.
        cachedReplayStateReplaying = replayState.Replaying;
        if (!replayState.Replaying)
        {
          ReplayStarted = false;
        }
      }
    }

    public void ToggleReplay()
    {
      // Presses made while the coroutine is still running are ignored until it clears the flag.
      if (!toggling)
      {
        this.toggling = true;
        StartCoroutine(waitForSelectionThenToggle());
      }
    }

    private IEnumerator waitForSelectionThenToggle()
    {
      int previousSelectionCount = 0;
      var swtaa = selection.CurrentChoice as SelectionWithTargetsAndActionsNode;
      if (swtaa != null)
      {
        yield return null; // Let one frame pass so the input detection can stop Selection
        previousSelectionCount = swtaa.PreviousSelections.Count;
      }

      var inAttackerSelection = selection.CurrentChoice is MultipleSelectionWithTargetsNode;
      // The toggle happens only when no attack is in progress, no attacker selection is open and
      // no targets have been chosen yet. Otherwise the press is dropped.
      if (!selectAttackers.IsAttacking && !inAttackerSelection && previousSelectionCount == 0)
      {
        var rs = GetComponentInParent<ReplayState>();
        if (rs.Replaying)
        {
          ReplayStarted = false;
          // Stopping sets Canceled on the parent ReplayState rather than changing Replaying here.
          rs.Canceled = true;
        }
        else
        {
          ReplayStarted = true;

          //Send message to server to tell it to process the match replay
          GetComponent<SendReplay>().Send("MyLastInput");
          GetComponent<Animator>().SetTrigger("Replaying");
          if (speedControlsToggle != null)
          {
            speedControlsToggle.isOn = false;
          }

          // Playmat input is disabled when a replay starts and is not re-enabled in this class.
          PlaymatInput pi = Finder.FindOrThrow<PlaymatInput>();
          if (pi != null)
          {
            pi.SetInputAllowed(false);
          }
        }
      }

      // Reset on every path so the next press can start a new toggle.
      this.toggling = false;
    }
  }
}
