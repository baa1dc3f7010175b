/*
 * Base for components that toggle items from a yes/no answer about the run data. Subclasses supply
 * the answer through haveData.
 */
using phoenix.tournament.data;

using UnityEngine;

namespace phoenix.tournament.subscribers
{
    public abstract class SetActiveFromHaveTournamentRunData : Subscriber<TournamentRunData>
    {
        [SerializeField]
        private GameObject[] itemsToSetActive;

        protected abstract bool haveData();

        protected override void modelChanged()
        {
            base.modelChanged();

            foreach (var item in itemsToSetActive)
            {
                // haveData is called once per item on each model change.
                item.SetActive(haveData());
            }
        }
    }
}
