/*
 * Plays every contextual blocking animation in the scene that matches one context tag and waits
 * for all of them, up to a timeout. Each match's TriggerAndBlock routine is stepped by hand each
 * frame, so they all run side by side. Finished routines are dropped, and the loop ends when none
 * remain or time runs out. Any still blocking at the end are reported as errors, unless a scene
 * transition was running when the command started.
 */
using phoenix.animation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.animation.commands
{
    public class PlayContextualBlockingAnimations : solnerex.core.commands.Command
    {
        public const string GenericIntroContext = "GenericIntroContext";
        public const string GenericOutroContext = "GenericOutroContext";
        protected const float DEFAULT_TIMEOUT = 30.0f;

        public readonly string ContextTag;
        float timeout;


        public PlayContextualBlockingAnimations(string contextTag, float timeout = DEFAULT_TIMEOUT)
        {
            ContextTag = contextTag;
            this.timeout = timeout;
        }

        protected override IEnumerator execute()
        {
            // Read once before anything plays, so the later error check uses the transition state
            // from the start.
            bool runningSceneTransition = solnerex.core.Finder.TryFind<TransitionMutex>().TransitioningTo != PhxScenes.NONE;

            IEnumerable<ContextualBlockingAnimations> blockingAnims = ContextualBlockingAnimations.FindAllInScene();
            IEnumerable<TriggeredBlockingAnimation> contextAnims = blockingAnims.SelectMany(blockingAnim => blockingAnim.GetContextualBlockingAnimations(ContextTag));

            // Creating the iterators runs none of them; each animation is triggered on its first
            // MoveNext below.
            var allBlockingAnims = contextAnims.Select(anim => anim.TriggerAndBlock()).ToList();
            // Uses unscaled time so Time.timeScale does not stretch the wait. For example,
            // starting at 100s with the default 30 stops the loop at 130s.
            var endTime = Time.unscaledTime + timeout;
            while (allBlockingAnims.Count > 0 && endTime > Time.unscaledTime)
            {
                // Walks backwards so that RemoveAt does not shift the next routine and cause it to
                // be skipped.
                for (int a = allBlockingAnims.Count - 1; a >= 0; --a)
                {
                    if (!allBlockingAnims[a].MoveNext())
                    {
                        allBlockingAnims.RemoveAt(a);
                    }
                }
                // Skips the frame wait once all routines have finished, so the command can end in
                // the same frame.
                if (allBlockingAnims.Count > 0)
                {
                    yield return null;
                }
            }

            if (allBlockingAnims.Count > 0 && !runningSceneTransition)
            {
                if (Application.isEditor)
                {
                    // contextAnims is a lazy query, so this loop calls
                    // GetContextualBlockingAnimations again instead of reusing the earlier
                    // results.
                    foreach (TriggeredBlockingAnimation contextAnim in contextAnims)
                    {
                        if ( (contextAnim != null) && contextAnim.Blocking)
                        {
                            Debug.LogErrorFormat(contextAnim, "contextAnim on GameObject {0} never unblocked on {1}", contextAnim.gameObject.name, contextAnim.TriggerName);
                        }
                    }
                }
                Debug.LogErrorFormat("Contextual blocking animations on {0} were interrupted as a result of not completing after {1} seconds.", PhxScenesUtil.GetCurrentPhxScene(), timeout);
            }
        }
    }
}
