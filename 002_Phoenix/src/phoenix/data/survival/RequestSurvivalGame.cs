/*
 * Match request for survival play: it sends a SurvivalModePlayGame request and sets the match
 * context's game mode to Gauntlet.
 */
using solnerex.core.matchmaking;
using phoenix.data.context;
using phoenix.enums;
using phoenix.play.commands;
using phoenix.survival.messages.outgoing;

namespace phoenix.data.survival
{
    class RequestSurvivalGame: MatchRequest
    {
        public RequestSurvivalGame()
        {
        }

        protected override IRequest GetRequest()
        {
            return new SurvivalModePlayGame();
        }

        protected override void extendMatchContext(solnerex.core.data.composition.DataComposition contextObj)
        {
            // The GameMode component added to the context carries the mode.
            var gameModeContext = contextObj.Add(new GameMode());
            gameModeContext.Mode = GameModes.Gauntlet;
        }
    }
}
