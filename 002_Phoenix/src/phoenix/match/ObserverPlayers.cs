/*
 * Tracks which accounts are observing this match and shows that on screen. The server messages
 * BeingObservedBy and StopBeingObservedBy are subscribed in Start and removed in OnDestroy, and
 * both go through UpdateObservingPlayers. That method edits a set of account IDs, refreshes the
 * count label and the observer objects, and queues a toast text for each account found among the
 * player's friends. Update starts ToastNotificationMessages whenever texts are pending and no run
 * is in progress, and that coroutine shows them one at a time. The icon click executes the
 * observer dialog command.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.data.social;
using phoenix.match.commands;
using phoenix.match.messages.incoming;
using phoenix.projects.phoenix.data.social;
using phoenix.UI.globalNav;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.match
{
    class ObserverPlayers : MonoBehaviour
    {
        [SerializeField] private GameObject[] observerObjects;
        [SerializeField] private Text playersText;
        [SerializeField] private SubscriptionProvider toastPrefab;
        [SerializeField] private Transform toastParent;

        /// <summary>
        /// A set, so adding an account twice or removing an absent one leaves the count unchanged.
        /// </summary>
        private HashSet<AccountID> players;
        private List<string> toastMessagesCurrent;
        /// <summary>
        /// Texts that arrive while a toast run is showing wait here; the next run moves them to
        /// toastMessagesCurrent in one batch.
        /// </summary>
        private List<string> toastMessagesPending;
        private bool isExecuting;
        private PhoenixSocialProvider socialProvider;

        private void Start()
        {
            players = new HashSet<AccountID>();
            toastMessagesPending = new List<string>();
            toastMessagesCurrent = new List<string>();
            this.socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
            Finder.FindOrThrow<SessionProvider>().AddListener<BeingObservedBy>(PlayersStartedObserving);
            Finder.FindOrThrow<SessionProvider>().AddListener<StopBeingObservedBy>(PlayersStoppedObserving);
        }

        private void OnDestroy()
        {
            // TryFind avoids throwing when the SessionProvider is already gone during teardown,
            // and the listeners are only removed if it still exists.
            SessionProvider provider = Finder.TryFind<SessionProvider>();
            if (provider != null)
            {
                Finder.FindOrThrow<SessionProvider>().RemoveListener<BeingObservedBy>(PlayersStartedObserving);
                Finder.FindOrThrow<SessionProvider>().RemoveListener<StopBeingObservedBy>(PlayersStoppedObserving);
            }
        }

        private void PlayersStartedObserving(BeingObservedBy message)
        {
            UpdateObservingPlayers(message.Players, true);
        }

        private void PlayersStoppedObserving(StopBeingObservedBy message)
        {
            UpdateObservingPlayers(message.Players, false);
        }

        private void UpdateObservingPlayers(AccountID[] playerAccounts, bool addingPlayers)
        {
  
            var locKey = "observer.started";
            if(!addingPlayers)
            {
                locKey = "observer.stopped";
            }
            
            Friend toastMessageAccount = null;
            for (var i = 0; i < playerAccounts.Length; i++)
            {
                if (addingPlayers)
                {
                    players.Add(playerAccounts[i]);
                }
                else
                {
                    players.Remove(playerAccounts[i]);
                }

                // FirstOrDefault gives null for a non-friend, so such an account changes the count
                // but gets no toast. A toast is queued for a friend even when the set did not
                // change.
                toastMessageAccount = socialProvider.Friends
                        .Where(x => x.AccountID == playerAccounts[i]).FirstOrDefault();

                if (toastMessageAccount != null)
                {
                    toastMessagesPending.Add(string.Format(L.LT(locKey), toastMessageAccount.Screenname));
                }

            }
             
            // Example: with the set {A, B}, StopBeingObservedBy [A] gives "(1)" and the observer
            // objects stay active; they hide only when the count reaches zero.
            playersText.text = "(" + players.Count + ")";

            if (players.Count == 0)
            {
                foreach (var obs in observerObjects)
                {
                    obs.SetActive(false);
                }
            }
            else
            {
                foreach (var obs in observerObjects)
                {
                    obs.SetActive(true);
                }
            }
        }

        void Update()
        {
            if (toastMessagesPending.IsEmpty()) { return; }

            if (!isExecuting)
            {
                StartCoroutine(ToastNotificationMessages());
            }
        }

        public void Event_IconClicked()
        {
            CommandUtil.Execute(new ObserverDialogCommand());
        }

        IEnumerator ToastNotificationMessages()
        {
            isExecuting = true;
              
            // Only the messages pending at this moment are shown. Later ones stay pending until
            // isExecuting is false again and Update starts a new run.
            toastMessagesCurrent.AddRange(toastMessagesPending);
            toastMessagesPending.Clear();
            foreach (string message in toastMessagesCurrent)
            {
                // Each toast's command is yielded, so the next toast waits for the previous one to
                // finish.
                yield return CommandUtil.Execute(new ToastMessage(toastPrefab, message, toastParent, 2.0f));
            }
            toastMessagesCurrent.Clear();
            
            isExecuting = false;
        }
    }
}
