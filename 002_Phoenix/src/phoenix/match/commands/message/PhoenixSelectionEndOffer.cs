/*
 * Ends the current selection offer. If a replay is running, it is first marked cancelled and its
 * stored selection message is cleared. The Selection's offer is then ended if one exists.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using phoenix.data;
using phoenix.match.data;
using System.Collections;
using System.Collections.Generic;

namespace phoenix.match.commands.message
{
    /// <summary>
    /// PhoenixSelectionEndOffer command. Triggered by Match.Selection.EndOffer. Ends the current selection.
    /// </summary>
    public class PhoenixSelectionEndOffer : Command
    {
        public PhoenixSelectionEndOffer(SelectionFinished message) { }

        protected override IEnumerator execute()
        {
            ReplayState replayState;
            if (Finder.TryFind(out replayState)
                && replayState.Replaying)
            {
                replayState.Canceled = true;
                replayState.SelectionMessage = null;
            }

            Selection selection = Finder.FindOrThrow<Selection>();
            if (selection.CurrentOffer != null)
            {
                selection.EndOffer();
            }

            // All work is done in one step; yield break only ends the iterator.
            yield break;
        }
    }
}
