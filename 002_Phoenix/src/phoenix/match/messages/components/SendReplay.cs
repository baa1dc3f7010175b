/*
 * Requests a replay of the current game. Send writes a Replay message with the match GameID and
 * the given queue name to the session. It sets ReplayState.Replaying first, so further calls do
 * nothing while that flag stays true.
 */
using solnerex.core;
using solnerex.core.match.messages.outgoing;
using solnerex.core.session;
using phoenix.data;
using phoenix.match.data;
using UnityEngine;

namespace phoenix.match.messages.components
{
    class SendReplay : MonoBehaviour
    {
        private ReplayState replayState;

        private void Start()
        {
            replayState = Finder.FindOrThrow<ReplayState>();
        }

        public void Send(string queueName)
        {
            if (!replayState.Replaying)
            {
                replayState.Replaying = true;
                var gameID = Finder.FindOrThrow<CurrentMatch>().GameID;
                var sessionProvider = Finder.FindOrThrow<SessionProvider>();
                sessionProvider.Write(new Replay
                {
                    GameID = gameID,
                    queueName = queueName
                });
            }
        }
    }
}
