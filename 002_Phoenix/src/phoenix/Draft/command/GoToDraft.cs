/*
 * Runs as a coroutine command that creates a named context holding the chosen game mode, steps
 * through a transition into the draft scene, and then waits until the draft scene is left or its
 * context is removed. After that wait it cleans the context up. The context is created before the
 * transition starts.
 */
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.UI.globalNav;
using UnityEngine;
using System.Collections;

namespace phoenix.Draft.command
{
    internal class GoToDraft : Command
    {
        public const string ContextName = "DraftContext";

        private readonly GameModes mode;

        public GoToDraft(GameModes mode)
        {
            this.mode = mode;
        }

        protected override IEnumerator execute()
        {
            DataComposition ctx = ContextObjectUtil.CreateContextObject(ContextName);
            GameMode modeContext = ctx.Add(new GameMode());
            modeContext.Mode = mode;

            // Each step of the transition is yielded from this coroutine, so the command does not
            // continue until that enumeration ends.
            foreach (object step in new SceneTransition(PhxScenes.Draft))
            {
                yield return step;
            }

            // Wait till we're in the draft scene
            while (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.Draft)
            {
                // This warning is logged on every frame in which the scene check still fails after
                // the transition has finished.
                Debug.LogWarning("Scene transition not complete, waiting...");
                yield return null;
            }

            // now wait till we leave the draft scene
            while (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Draft)
            {
                // Removing the context from elsewhere ends the wait early, even while the draft
                // scene is still current.
                if (!ContextObjectUtil.HasContextObject(ContextName))
                {
                    break;
                }

                yield return null;
            }

            // Both ways out of the wait loop reach this call.
            ContextObjectUtil.CleanupContextObject(ContextName);
        }
    }
}
