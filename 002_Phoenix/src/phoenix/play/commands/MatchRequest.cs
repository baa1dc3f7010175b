/*
 * Runs one matchmaking attempt as a command. execute creates a named context object, listens for
 * queue-entered messages and sends the subclass's request. It then polls the returned state until
 * it leaves the requesting statuses or has been Queued for more than 10 seconds. If the match
 * started, it waits for the current match's game state before tearing down the listener and
 * context. Status turns the final state into an ErrorInfo for IFailable callers.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.session;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using UnityEngine;
using solnerex.core.matchmaking;
using solnerex.core.data;
using solnerex.core.data.composition;

namespace phoenix.play.commands
{
    /// <summary>
    ///   A command that safely handles the more complicated scenarios involved in getting into matches.
    /// </summary>
    public abstract class MatchRequest : Command, IFailable
    {
        #region Public Methods

        /// <summary>
        /// Called once per execute, after the context has been set up.
        /// </summary>
        protected abstract IRequest GetRequest();

        #endregion

        #region Public Properties

        /// <summary>
        /// Set from RequestMatch in execute; both the polling loop and Status read it.
        /// </summary>
        public State RequestState { get; private set; }

        #endregion

        /// <summary>
        /// The same name is used to create the context object and to clean it up.
        /// </summary>
        public const string ContextName = "RequestMatchContext";

        private DataComposition contextObj = null;
        /// <summary>
        /// The component added to the context; onMatchQueueEntered writes into it.
        /// </summary>
        private QueueEntered queueEnteredContext;

        #region Protected
        #region Protected Methods

        /// <summary>
        /// The setup step comes first so the queue-entered listener is attached before the request
        /// is sent.
        /// </summary>
        protected override IEnumerator execute()
        {
            setupMatchContext();

            MatchmakingProvider matchmaking = Finder.FindOrThrow<MatchmakingProvider>();
            RequestState = matchmaking.RequestMatch(GetRequest());

            // Zero means "not yet timed". The first Queued frame records Time.time, and the loop
            // exits once more than 10 seconds pass. For example, first queued at 5.0 means a break
            // once Time.time exceeds 15.0.
            float cancelTime = 0;

            while (IsRequesting(RequestState))
            {
                //prevents possible window of time where we leave match but the server can still join an existing one
                if(RequestState.Status == Statuses.Queued)
                {
                    if(cancelTime <= 0)
                    {
                        cancelTime = Time.time;
                    }
                    else if((Time.time - cancelTime) > 10)
                    {
                        // After this break the status is still Queued, so the Started branch is
                        // skipped and teardown runs.
                        break;
                    }

                }

                yield return null;
                
            }

            float startTime = Time.time;
            bool loggedError = false;

            if (RequestState.Status == Statuses.Started)
            {
                var match = Finder.FindOrThrow<CurrentMatch>();

                // Ends when the match's GameState appears or when the status stops being Started.
                while (RequestState.Status == Statuses.Started && match.GameState == null)
                {
                    // loggedError limits this to a single log; the wait itself has no time limit.
                    if ((Time.time - startTime) > 15f && !loggedError)
                    {
                        loggedError = true;
                        Debug.LogError("MatchRequest, waiting longer than 15 seconds for initialized state");
                    }
                    yield return null;
                }
            }

            teardownMatchContext();
        }

        /// <summary>
        /// Records the queue-entered message and the local time it arrived.
        /// </summary>
        protected void onMatchQueueEntered(MatchQueueEntered message)
        {
            queueEnteredContext.QueueEnteredMessage = message;
            queueEnteredContext.TimeEnteredQueue = System.DateTime.Now;
        }

        protected void setupMatchContext()
        {
            contextObj = ContextObjectUtil.CreateContextObject(ContextName);
            // Each execute adds a new QueueEntered component to the new context object.
            queueEnteredContext = contextObj.Add<QueueEntered>(new QueueEntered());

            // Save off the result of the message to ease debugging
            SessionProvider sessionProvider = SessionProvider.Find();
            sessionProvider.AddListener<MatchQueueEntered>(onMatchQueueEntered);

            extendMatchContext(contextObj);
           
        }

        /// <summary>
        /// have the ability to add stuff with sub-classes
        /// </summary>
        /// <param name="contextObj"></param>
        protected virtual void extendMatchContext(DataComposition contextObj)
        {
           
        }

        /// <summary>
        /// Removes the listener added in setupMatchContext, then cleans up the context by the same
        /// name.
        /// </summary>
        protected void teardownMatchContext()
        {
            SessionProvider sessionProvider = SessionProvider.Find();
            sessionProvider.RemoveListener<MatchQueueEntered>(onMatchQueueEntered);


            ContextObjectUtil.CleanupContextObject(ContextName, true);
        }

        #endregion
        #endregion

        #region IFailable implementation

        /// <summary>
        /// Forwards to Command.Completed.
        /// </summary>
        bool IFailable.Completed
        {
            get { return Completed; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// NONE, Started, Cancelled and Error stop the polling; any other status, such as Queued,
        /// keeps it going.
        /// </summary>
        private static bool IsRequesting(State requestState)
        {
            switch (requestState.Status)
            {
                case Statuses.NONE:
                case Statuses.Started:
                case Statuses.Cancelled:
                case Statuses.Error:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// NONE maps to ErrorInfo cast from -1. Error returns the state's own error, or a generic
        /// exception when that error equals NONE. Cancelled reports that the game failed to start.
        /// Every other status, including Queued and Started, returns ErrorInfo.NONE.
        /// </summary>
        public ErrorInfo Status()
        {
            switch (RequestState.Status)
            {
                case Statuses.NONE:
                    return (ErrorInfo)(-1);
                case Statuses.Error:
                    return !RequestState.Error.Equals(ErrorInfo.NONE) ? RequestState.Error : new ErrorInfo() { Exception = new Exception("Match request had an error") };
                case Statuses.Cancelled:
                    return new ErrorInfo() { Exception = new Exception("Game failed to start") };
                default:
                    return ErrorInfo.NONE;
            }
        }

        #endregion
    }
}
