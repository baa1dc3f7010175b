/*
 * Validates selection by checking the live tournament state against a configured list on every
 * call.
 */
using System;

using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.ui;

using phoenix.tournament.data;

namespace phoenix.tournament.subscribers
{
    public class TournamentAvailableValidator : Subscriber<TournamentIDData>, ISelectableValidator
    {
        private AsyncTournamentsProvider tournamentProvider;

        [UnityEngine.TooltipAttribute("The types of tournament states to validate against.")]
        [UnityEngine.SerializeField]
        private States[] states = new States[0];
        protected override void start()
        {
            base.start();
            Finder.FindOrThrow(out tournamentProvider);
        }

        public bool Validate()
        {
            if (model != null)
            {
                var currentTournamentState = tournamentProvider.GetTournamentState(model.ID);
                // An empty states array always returns false.
                return Array.Exists(states, (a) => a == currentTournamentState);
            }
            // Without a model, selection is refused.
            return false;
        }
    }
}
