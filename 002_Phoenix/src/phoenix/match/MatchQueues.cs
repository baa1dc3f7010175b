/*
 * Buffers game messages from the session provider in one FIFO queue per GameID, for match code to
 * drain with Dequeue, and keeps a SelectionTimeline per game alongside. Start subscribes and looks
 * up CurrentMatch. handleMessage passes every game message except PlayerStillInGame to enqueue.
 * enqueue drops messages for the current game once it is out of a match, and creates the queue and
 * timeline together on a game's first message. Clear removes both, so a later message for that
 * game starts fresh.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.messages.incoming;
using solnerex.core.session;
using phoenix.data;
using phoenix.match.delorean;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.match
{
    public class MatchQueues : MonoBehaviour
    {
        private readonly Dictionary<GameID, Queue<IGameMessage>> queues = new Dictionary<GameID, Queue<IGameMessage>>();
        private readonly Dictionary<GameID, SelectionTimeline> selectionTimelines = new Dictionary<GameID, SelectionTimeline>();

        private CurrentMatch currentMatch;

        private SessionProvider sessionProvider;

        private void Start()
        {
            sessionProvider = SessionProvider.Find();
            // The subscription lasts from Start to OnDestroy; the null check there covers
            // destruction before Start ran.
            sessionProvider.AddListener<NetworkMessageEvent>(handleMessage);
            Finder.TryFind(out currentMatch);
        }

        private void OnDestroy()
        {
            if (sessionProvider != null)
            {
                sessionProvider.RemoveListener<NetworkMessageEvent>(handleMessage);
            }
        }

        private void handleMessage(NetworkMessageEvent message)
        {
            var gameMessage = message as IGameMessage;
            if (gameMessage != null && !(gameMessage is PlayerStillInGame))
            {
                enqueue(gameMessage);
            }
        }

        private void enqueue(IGameMessage message)
        {
            // currentMatch is read here without a null check, so a CurrentMatch must be found in
            // Start before messages arrive. Late messages for a finished match are dropped, and
            // logged unless the player resigned.
            if(currentMatch.GameID == message.GameID && !currentMatch.InMatch)
            {
                if (!currentMatch.Resigned)
                {
                    Debug.LogErrorFormat("Received {0} for GameID {1} when InMatch is false. Ignoring.", message, message.GameID);
                }
            }
            else
            {
                Queue<IGameMessage> queue;
                if (!queues.TryGetValue(message.GameID, out queue))
                {
                    queue = new Queue<IGameMessage>();
                    queues.Add(message.GameID, queue);
                    // The timeline is tied to the local account's ID and created only alongside a
                    // new queue.
                    selectionTimelines.Add(message.GameID, new SelectionTimeline(message.GameID, AccountProvider.Find().Account.AccountID));
                }

                queue.Enqueue(message);

                // Messages for other games are still queued while in a match and are only logged
                // as unexpected.
                if (currentMatch != null && message.GameID != currentMatch.GameID && currentMatch.InMatch)
                {
                    Debug.LogErrorFormat("Enqueuing message for GameID {0} when currentMatch reports GameID {1}", message.GameID, currentMatch.GameID);
                }
            }
        }

        /// <summary>
        /// Returns false with a null message when the game has no queue or its queue is empty.
        /// </summary>
        public bool Dequeue(GameID gameID, out IGameMessage message)
        {
            Queue<IGameMessage> queue;
            if (queues.TryGetValue(gameID, out queue) && queue.Count > 0)
            {
                message = queue.Dequeue();
                return true;
            }

            message = null;
            return false;
        }

        public void Clear(GameID gameID)
        {
            Queue<IGameMessage> queue;
            if (queues.TryGetValue(gameID, out queue))
            {
                queue.Clear();
                queues.Remove(gameID);

                SelectionTimeline timeline;
                if (selectionTimelines.TryGetValue(gameID, out timeline))
                {
                    timeline.Clear();
                    selectionTimelines.Remove(gameID);
                }
            }
        }

        public int GetCount(GameID gameID)
        {
            int count;
            Queue<IGameMessage> queue;
            if (queues.TryGetValue(gameID, out queue))
            {
                count = queue.Count;
            }
            else
            {
                count = 0;
            }

            return count;
        }

        public SelectionTimeline GetSelectionTimeline()
        {
            SelectionTimeline selectionTimeline;
            // Null when no game is current or the current game has no timeline, because no message
            // has been queued since its last Clear.
            if (currentMatch.GameID != default(GameID))
            {
                selectionTimelines.TryGetValue(currentMatch.GameID, out selectionTimeline);
            }
            else
            {
                selectionTimeline = null;
            }

            return selectionTimeline;
        }

        public static MatchQueues Find()
        {
            return Finder.FindOrThrow<MatchQueues>();
        }
    }
}
