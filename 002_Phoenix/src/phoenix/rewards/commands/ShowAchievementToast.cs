/*
 * Command that hands achievement deltas to the scene's AchievementToast. With a non-empty list it
 * polls once per frame until a toaster is found or the current scene changes. An empty list
 * finishes without any effect.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using phoenix.achievements;
using phoenix.achievements.messages;

namespace phoenix.rewards.commands
{
    class ShowAchievementToast : Command
    {
        private readonly List<AchievementDelta> deltas;

        public ShowAchievementToast(List<AchievementDelta> deltas)
        {
            this.deltas = deltas;
        }

        protected override IEnumerator execute()
        {
            if (deltas.Count > 0)
            {
                var startingScene = PhxScenesUtil.GetCurrentPhxScene();
                AchievementToast toaster;
                // The do-while yields at least one frame, even when the toaster is found on the
                // first try.
                do
                {
                    Finder.TryFind(out toaster);
                    yield return null;

                } while (toaster == null && startingScene == PhxScenesUtil.GetCurrentPhxScene());
                // Reached only when the scene changed before a toaster appeared; the command then
                // throws and no toast is shown.
                if (toaster == null)
                {
                    throw new System.Exception(string.Format("Never found AchievementToaster in scene {0}, not showing toast.", startingScene));
                }

                toaster.SetData(deltas);
            }
        }
    }
}
