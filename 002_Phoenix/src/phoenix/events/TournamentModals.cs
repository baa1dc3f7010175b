/*
 * Opens the leaderboard or prizes modal through inspector events, first handing the given data to
 * a SubscriptionProvider. Start looks for the provider on this object, then in its parents.
 */
using solnerex.core;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.events
{
    public class TournamentModals : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent showLeaderboard = new UnityEvent();
        [SerializeField]
        private UnityEvent showPrizes = new UnityEvent();
        private SubscriptionProvider provider;
        private bool providerInParent;

        private void Start()
        {
            provider = GetComponent<SubscriptionProvider>();
            if (provider == null)
            {
                provider = GetComponentInParent<SubscriptionProvider>();
                // A provider found in a parent keeps its own data. The flag is also set when no
                // provider is found, so the show methods never write to a null provider.
                providerInParent = true;
            }
        }

        public void ShowLeaderboard(DataComposition data)
        {
            if (!providerInParent)
            {
                provider.Data = data;
            }
            showLeaderboard.Invoke();
        }

        public void ShowPrizes(DataComposition data)
        {
            if (!providerInParent)
            {
                provider.Data = data;
            }
            showPrizes.Invoke();
        }
    }
}
