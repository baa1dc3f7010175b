/*
 * Reflects matchmaking queue status in the UI each frame. An animator bool tracks whether the
 * player counts as queued, object lists are shown or hidden, and two texts show the estimated and
 * elapsed wait. Start looks up the matchmaking provider and event data once and chooses which
 * object set to use from the deck select context's mode. Update then reads the request match
 * context's queue-entered data every frame. Elapsed time comes from the recorded queue entry time,
 * or, without one, from a local start time that is reset after the queue is left.
 */
using System;
using System.Collections.Generic;
using phoenix.campaign.messages;
using phoenix.advancedCampaign.messages;
using phoenix.survival.messages.outgoing;
using phoenix.command;
using phoenix.data;
using phoenix.enums;
using phoenix.data.context;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.matchmaking;
using UnityEngine;
using UnityEngine.UI;
using phoenix.data.events;

namespace phoenix.play.ui
{
    [RequireComponent(typeof(Animator))]
    internal class AnimateQueueState : MonoBehaviour
    {
        [SerializeField]
        private string ParameterName = "InQueue";
        /// <summary>
        /// Used only when the no-timer set is off. These objects show while queued and once a
        /// queue-entered message exists.
        /// </summary>
        [SerializeField]
        private List<GameObject> activeWhenQueueEntered = new List<GameObject>();
        /// <summary>
        /// Used only in modes listed in showWithNoTimerQueueModes. These objects follow the queued
        /// state alone, and the inactive list below gets the opposite state.
        /// </summary>
        [SerializeField]
        private List<GameObject> activeWithNoTimerWhenQueueEntered = new List<GameObject>();
        [SerializeField]
        private List<GameObject> inactiveWithNoTimerWhenQueueEntered = new List<GameObject>();
        [SerializeField]
        private Text estimatedTimeText = null;
        [SerializeField]
        private Text elapsedTimeText = null;
        [SerializeField]
        private string estimatedTimespanFormat = "~{0:00}:{1:00}"; // minutes:seconds
        [SerializeField]
        private string elapsedTimespanFormat = "{0:00}:{1:00}"; // minutes:seconds
        [SerializeField]
        private float defaultEstimatedSeconds = 120f; // two minutes

        /// <summary>
        /// Start time used for the elapsed text when the context has no entry time. It is reset to
        /// now on the first use after refreshDefaultTime was set.
        /// </summary>
        private DateTime defaultNow;
        /// <summary>
        /// Set on every frame in which the player is not queued.
        /// </summary>
        private bool refreshDefaultTime;
        private MatchmakingProvider matchmaking;

        /// <summary>
        /// With event data present, an active request counts as queued only when the event's mode
        /// is in this list.
        /// </summary>
        private readonly GameModes[] showQueueModes = { GameModes.Casual, GameModes.Challenge, GameModes.Demo, GameModes.Draft, GameModes.Ranked };
        private readonly GameModes[] showWithNoTimerQueueModes = { GameModes.Challenge };
        private Animator animator;
        private EventData eventData;
        /// <summary>
        /// Hash of the animator parameter name, computed once in Start.
        /// </summary>
        private int paramHash;
        /// <summary>
        /// Computed once in Start from the deck select context.
        /// </summary>
        private bool showNoTimerItems;

        private void Start()
        {
            Finder.TryFind<MatchmakingProvider>(out matchmaking);
            // eventData stays null when none is found, and playerInQueue then decides from the
            // request type instead.
            Finder.TryFind<EventData>(out eventData);
            animator = GetComponent<Animator>();
            paramHash = Animator.StringToHash(ParameterName);

            showNoTimerItems = shouldShowNoTimerItems();
        }

        private void Update()
        {
            bool inQueue = playerInQueue();
            animator.SetBool(paramHash, inQueue);

            if (!inQueue)
            {
                refreshDefaultTime = true;
            }

            QueueEntered queueEnteredContext = ContextObjectUtil.GetContextObjectByComponent<QueueEntered>("RequestMatchContext");
            // The message only counts while queued, so the activeWhenQueueEntered objects hide as
            // soon as the queue is left, even if the context still holds a message.
            bool hasQueueEnteredObject = inQueue && queueEnteredContext != null && queueEnteredContext.QueueEnteredMessage != null;

            if(showNoTimerItems)
            {
                foreach (var activeWhenQueued in activeWithNoTimerWhenQueueEntered)
                {
                    // SetActive is called only when the state differs from the wanted one.
                    if (activeWhenQueued.activeSelf != inQueue)
                    {
                        activeWhenQueued.SetActive(inQueue);
                    }
                }

                foreach (var inactiveWhenQueued in inactiveWithNoTimerWhenQueueEntered)
                {
                    // vice versa of the above; it's active when the queue is idle
                    if (inactiveWhenQueued.activeSelf == inQueue)
                    {
                        inactiveWhenQueued.SetActive(!inQueue);
                    }
                }
            }
            else
            {
                foreach (var activeWhenQueued in activeWhenQueueEntered)
                {
                    if (activeWhenQueued.activeSelf != hasQueueEnteredObject)
                    {
                        activeWhenQueued.SetActive(hasQueueEnteredObject);
                    }
                }
            }

            // The wait texts keep their last values while the player is not queued.
            if (!inQueue)
            {
                return;
            }

            // Uses defaultEstimatedSeconds, 120 unless changed, until a queue-entered message
            // supplies its own estimate.
            TimeSpan estimatedWaitTime = TimeSpan.FromSeconds(defaultEstimatedSeconds);

            if (queueEnteredContext != null && queueEnteredContext.QueueEnteredMessage != null)
            {
                estimatedWaitTime = TimeSpan.FromSeconds(queueEnteredContext.QueueEnteredMessage.EstimatedWaitTime);
            }

            if (estimatedTimeText != null)
            {
                // Only the Minutes and Seconds parts are formatted, so hours are dropped: an
                // estimate of 3725 seconds shows as ~02:05.
                estimatedTimeText.text = string.Format(estimatedTimespanFormat, estimatedWaitTime.Minutes, estimatedWaitTime.Seconds);
            }

            if (elapsedTimeText != null)
            {
                updateElapsedTimeText(queueEnteredContext);
            }
        }

        private bool shouldShowNoTimerItems()
        {
            // Without a deck select context the mode stays None, which is not listed, so the
            // regular object set is used. Only Challenge turns on the no-timer set.
            DataComposition deckSelectContext = ContextObjectUtil.GetContextObject("DeckSelectContext");
            GameModes mode = GameModes.None;

            if (deckSelectContext != null)
            {
                mode = deckSelectContext.GetOne<GameMode>().Mode;
            }

            return (Array.IndexOf(showWithNoTimerQueueModes, mode) != -1);
        }

        private bool playerInQueue()
        {
            bool playerInQueue = false;

            // Being queued requires an active current request. With event data, the event's mode
            // must be listed. Otherwise, any request that is not a single-player play request
            // counts.
            if (matchmaking.Current != null && matchmaking.Current.IsActive)
            {
                if(eventData != null)
                {
                    playerInQueue = Array.IndexOf(showQueueModes, eventData.GameMode) != -1;
                }
                else
                {
                    playerInQueue = !isSinglePlayer(matchmaking.Current.Request);
                }
            }

            return playerInQueue;
        }

        private static bool isSinglePlayer(IRequest req)
        {
            // Campaign, survival and micro campaign play requests are treated as single player.
            return req is CampaignPlayGame || req is SurvivalModePlayGame || req is MicroCampaignPlayGame;
        }

        private void updateElapsedTimeText(QueueEntered queueEnteredContext)
        {
            TimeSpan elapsed;

            // Without a recorded entry time, elapsed time is measured from defaultNow. defaultNow
            // is reset to now on the first call here after a frame in which the player was not
            // queued.
            if (queueEnteredContext == null || queueEnteredContext.TimeEnteredQueue == null)
            {
                if (refreshDefaultTime)
                {
                    refreshDefaultTime = false;
                    defaultNow = DateTime.Now;
                }

                elapsed = DateTime.Now.Subtract(defaultNow);
            }
            else
            {
                // Measures from the entry time recorded in the queue-entered context.
                elapsed = DateTime.Now.Subtract(queueEnteredContext.TimeEnteredQueue.Value);
            }

            // As with the estimate, hours are dropped, so 65 minutes elapsed shows as 05:00.
            elapsedTimeText.text = string.Format(elapsedTimespanFormat, elapsed.Minutes, elapsed.Seconds);
        }
    }
}
