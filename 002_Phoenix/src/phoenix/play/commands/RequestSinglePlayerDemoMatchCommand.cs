/*
 * Match request for the demo: it sends the empty demo-match message and adds a GameMode component
 * set to Demo to the match context.
 */
using solnerex.core.matchmaking;
using solnerex.core.match;
using solnerex.core.data.composition;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.matchmaking.messages.outgoing;
using UnityEngine;
using phoenix.data.context;
using solnerex.core.data;

namespace phoenix.play.commands {
    class RequestSinglePlayerDemoMatchCommand : MatchRequest {
        protected override IRequest GetRequest() {
            return new PhoenixRequestSinglePlayerDemoMatch();
        }

        protected override void extendMatchContext(DataComposition contextObj) {
            GameMode demoMode = contextObj.Add<GameMode>(new GameMode());
            demoMode.Mode = GameModes.Demo;
        }
    }
}
