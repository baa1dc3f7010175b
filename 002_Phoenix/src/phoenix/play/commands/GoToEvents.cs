/*
 * Runs as a coroutine command. It builds an events context holding the game mode and two
 * celebration flags, then transitions to the events scene. It waits while the current scene is
 * events, deck builder, game deck select or curtain, and then cleans the context up.
 */
using System.Collections;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using phoenix.UI.globalNav;
using solnerex.core.commands;

namespace phoenix.play.commands
{
    internal class GoToEvents : Command
    {
        public const string ContextName = "EventsContext";
        private readonly GameModes mode;
        private readonly bool wonMatch;

        public GoToEvents(GameModes mode, bool wonMatch = false)
        {
            this.mode = mode;
            this.wonMatch = wonMatch;
        }

        protected override IEnumerator execute()
        {
            var contextObject = ContextObjectUtil.CreateContextObject(ContextName);
            var modeContext = contextObject.Add(new GameMode());
            modeContext.Mode = mode;

            var eventState = contextObject.Add(new EventStateDisplay());
            // Both celebration flags follow wonMatch, so a call that leaves it at its default of
            // false turns both off.
            eventState.PerformEventCelebration = wonMatch;
            eventState.PerformWinCelebration = wonMatch;            

            // The transition is yielded as one object rather than stepped through item by item.
            yield return new SceneTransition(PhxScenes.Events);

            // Moving among these four scenes keeps the context alive. Reaching any other scene
            // ends the wait.
            while (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Events || 
                PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.DeckBuilder || 
                PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect|| 
                PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Curtain)
            {
                yield return null;
            }

            ContextObjectUtil.CleanupContextObject(ContextName, true);
        }
    }
}
