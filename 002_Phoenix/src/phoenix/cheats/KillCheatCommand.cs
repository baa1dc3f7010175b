using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.cheats;
using solnerex.core.match.selection;
using solnerex.core.session;
using phoenix.match.messages;
using UnityEngine;

namespace phoenix.cheats
{
    /// <summary>
    /// Client-only cheat that clears the combat targets selected in the current offer,
    /// sends a backtrack of the combat selection to the server and ends the offer.
    /// </summary>
    public class KillCheatCommand : Command
    {

        [CheatCommandConstructor("kill", clientOnly: true)]
        public KillCheatCommand(IEnumerable<Tuple<CheatArgumentDefinition, string>> cheatInput)
        {
        }

        protected override IEnumerator execute()
        {
            Selection selection;
            solnerex.core.Finder.TryFind<Selection>(out selection);

            // Only an offer with targets is handled. With any other offer, or none, the command
            // does nothing.
            var currentOffer = selection.CurrentOffer as MultipleSelectionWithTargetsNode;
            if (currentOffer != null)
            {

                var previousSelections = currentOffer.PreviousSelections;
                for (int i = 0; i < previousSelections.Count(); i++) {
                    var previousSelection = previousSelections.ElementAt(i);
                    currentOffer.Unselect(previousSelection);

                }

                // Selections are cleared locally first. Then the backtrack is sent and the offer
                // is ended, so the local and server combat selections are both emptied before
                // combat goes on.
                SessionProvider sessionProvider;
                solnerex.core.Finder.TryFind<SessionProvider>(out sessionProvider);
                AnimationMatchData matchData;
                solnerex.core.Finder.TryFind<AnimationMatchData>(out matchData);

                // send a backtrack, which will erase all the combat selections
                sessionProvider.Write(Outgoing.BacktrackCombatSelection(matchData.GameID));

                // end the offer so combat will continue
                selection.EndOffer();
            }

            // Finishes in one step; nothing is waited on.
            yield break;
        }
    }
}
