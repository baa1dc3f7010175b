/*
 * On each model change, shows the configured objects when the tournament URL is neither null nor
 * empty, and hides them otherwise.
 */
using solnerex.core;
using phoenix.tournament.data;
using UnityEngine;

namespace phoenix.tournament
{
    public class SetActiveFromHaveTournamentURL : Subscriber<TournamentURLData>
    {
        [SerializeField] private GameObject[] objectsToSetActive;

        protected override void modelChanged()
        {
            base.modelChanged();

            bool shouldBeActive = !string.IsNullOrEmpty(model.URL);

            foreach(var gameObject in objectsToSetActive)
            {
                gameObject.SetActive(shouldBeActive);
            }
        }
    }
}
