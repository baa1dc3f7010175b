/*
 * Runs a select-all or unselect-all attackers command on request. Toggle does nothing while a
 * replay has started. Otherwise it raises IsAttacking and hands the coroutine to
 * CommandUtil.Execute. The coroutine stops early if the playmat is not idle, and clears
 * IsAttacking when it ends.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.selection;
using UnityEngine;
using phoenix.match.selection.input;
using phoenix.match.selection.commands;
using System.Collections.Generic;
using phoenix.enums;

namespace phoenix.match.selection
{
    public class ToggleSelectAllAttackers : MonoBehaviour
    {
        private bool isAttacking;
        private PlaymatInput playmatInput;
        private Selection selection;
        private ToggleReplayFromInput replayFromInput;

        public bool IsAttacking { get {return isAttacking; }}

        private void Start()
        {
            Finder.FindOrThrow(out playmatInput);
            Finder.FindOrThrow(out selection);
            Finder.FindOrThrow(out replayFromInput);
        }

        public void Toggle()
        {
            if (!replayFromInput.ReplayStarted)
            {
                // Set before the command runs, so IsAttacking reads true for the whole time the
                // command is executing.
                isAttacking = true;
                CommandUtil.Execute(handleToggle().WithBlockingInputContext());
            }
        }
       
        private System.Collections.IEnumerator handleToggle()
        {
            if (!playmatInput.IsIdle)
            {
                isAttacking = false;
                yield break;
            }
            // When the current choice is a MultipleSelectionWithTargetsNode, attackers are
            // unselected; in every other case they are selected.
            Command all = (selection.CurrentChoice is MultipleSelectionWithTargetsNode)
                ? (Command)new UnselectAllAttackers()
                : (Command) new SelectAllAttackers();
            
            while (all.MoveNext()) yield return all.Current;

            isAttacking = false;
        }
    }
}
