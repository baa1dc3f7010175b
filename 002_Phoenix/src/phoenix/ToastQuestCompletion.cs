/*
 * Shows one quest-completion toast once a Toaster can be found in the current scene, and unlocks
 * the matching Steam achievement. Stop works before or after the inner ToastQuest exists. Before,
 * it records a flag that execute checks once the search ends. After, it forwards to
 * ToastQuest.Stop.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.commands;
using phoenix.data.context;
using phoenix.UI.globalNav;

namespace phoenix
{
    public class ToastQuestCompletion : Command
    {
        readonly AchievementID achievementID;
        bool stopRequested;
        ToastQuest toastCmd;

        public ToastQuestCompletion(AchievementID achievementID) 
        {
            this.achievementID = achievementID;
        }

        /// <summary>
        /// A Stop that arrives while execute is still searching for the toaster is only recorded
        /// here, and execute honours it after the search.
        /// </summary>
        public void Stop()
        {
            if(toastCmd != null)
            {
                toastCmd.Stop();
            }
            else
            {
                stopRequested = true;
            }

        }
        protected override IEnumerator execute()
        {
            //cache for comparison in-case the scene changes while waiting to find the toaster
            var active = PhxScenesUtil.GetCurrentPhxScene();
            Toaster toaster;         
            // On a successful find, no frame is yielded. The loop exits either with a toaster or
            // because the scene changed, leaving toaster null.
            do
            {
                if (!Finder.TryFind(out toaster))
                {
                    yield return null;    
                }
                //keep looking while the scene has stayed the same
            } while (toaster == null && active == PhxScenesUtil.GetCurrentPhxScene());

            if (stopRequested)
            {
                yield break;
            }

            if (toaster == null)
            {
                throw new Exception(String.Format("Never found toaster in scene {0}, not showing toast.", active));
            }

            var achievement = Achievements.Find().All[achievementID];
            var status = AchievementStatuses.Find().All[achievementID];

            SteamAchievements.UnlockAchievement(achievement);

            string spritePath = achievement.GetOne<data.Cards.ImageData>().ImageName;

            var previousProgress = status.Previous;
            var currentProgress = status.Current;
            // A status with both Previous and Current at 0 is shown as full. With Max 5, the toast
            // animates 5 to 5 instead of 0 to 0.
            if (status.Previous == 0 && status.Current == 0)
            {
                previousProgress = status.Max;
                currentProgress = status.Max;
            }

            toastCmd = new ToastQuest(toaster.ToastPrefab, toaster.transform, spritePath, achievement.Name, achievement.GetOne<data.common.DescriptionLookup>().Description,
                    previousProgress, currentProgress, status.Max);

            yield return CommandUtil.Execute(toastCmd);
        }
    }
}
