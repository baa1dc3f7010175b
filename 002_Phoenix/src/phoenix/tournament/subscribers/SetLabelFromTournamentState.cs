/*
 * Sets the attached Text to a localized label picked by the tournament's current state. The
 * mapping comes from inspector pairs, which start loads into a dictionary, so start must run
 * before modelChanged can find any label. A new label is written only on model change, not while
 * the state changes later.
 */
using System;
using System.Collections.Generic;

using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.localization;
using solnerex.core.ui;

using phoenix.data.basic;
using phoenix.tournament.data;

using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
	/// <summary>
	/// Updates the text with the key for the current tournament state.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class SetLabelFromTournamentState : Subscriber<TournamentIDData>
    {
        /// <summary>
        /// One inspector entry. Text is a localization key passed to L.LT, not the shown string.
        /// </summary>
        [Serializable]
        public struct TournamentStateLabel
        {
            public States State;
            public string Text;
        }

        [SerializeField]
        [TooltipAttribute("Mappings for text to use for particular tournament states.")]
        private TournamentStateLabel[] LabelsByState = new TournamentStateLabel[0];
        
        private readonly Dictionary<States, string> labelsByState = new Dictionary<States, string>();

        protected override void start()
        {
			base.start();

            // With duplicate states, the first pair wins and later ones only log a warning.
            foreach (var mapping in LabelsByState)
            {
                if (!labelsByState.ContainsKey(mapping.State))
                {
                    labelsByState.Add(mapping.State, mapping.Text);
                }
                else
                {
                    Debug.LogWarningFormat("Multiple labels for state {0}; only the first one will be applied.", mapping.State);
                }
            }
        }

        protected override void modelChanged()
        {
			base.modelChanged();

            if (model == null)
            {
                // A null model clears the label.
                GetComponent<Text>().text = String.Empty;
                return;
            }
            
            var tournamentState = Finder.FindOrThrow<AsyncTournamentsProvider>().GetTournamentState(model.ID);

            // A state with no mapping leaves the previous text unchanged.
            if (labelsByState.TryGetValue(tournamentState, out string label))
            {
                GetComponent<Text>().text = L.LT(label);
            }
        }
    }
}
