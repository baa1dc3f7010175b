/*
 * Toasts progress for several daily quests at once. Each AchievementDelta becomes a ToastQuest,
 * and all of them run in an ExecuteParallel. Name, sprite and description come from the
 * daily-quest status. The start value comes from AchievementStatuses.Previous, and the end and max
 * values from the delta. Without a Toaster in the scene, nothing is shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.achievements.status;
using solnerex.core.commands;
using phoenix.achievements.messages;
using phoenix.UI.globalNav;

namespace phoenix.dailyQuests.commands
{
    class ToastQuestProgress : Command
    {
        readonly IEnumerable<AchievementDelta> _progressed;

        public ToastQuestProgress(IEnumerable<AchievementDelta> progresses)
        {
            _progressed = progresses;
        }

        protected override IEnumerator execute() 
        {
            Toaster toaster;

            if (Finder.TryFind(out toaster))
            {
                PhoenixDailyQuests dailyQuests = Finder.FindOrThrow<PhoenixDailyQuests>();

                // Select is lazy, so this lambda, including its FindOrThrow and dictionary
                // lookups, runs only when ExecuteParallel enumerates the sequence.
                Command command = new ExecuteParallel(_progressed.Select(progress =>
                {
                    AchievementStatus rolloverStatus = dailyQuests.All[progress.achievementID];
                    var prevStatus = Finder.FindOrThrow<AchievementStatuses>().All[progress.achievementID];

                    string spritePath = rolloverStatus.Achievement.GetOne<phoenix.data.Cards.ImageData>().ImageName;

                    return (Command)new ToastQuest(toaster.ToastPrefab, toaster.transform, spritePath, rolloverStatus.Achievement.Name, rolloverStatus.Achievement.GetOne<phoenix.data.common.DescriptionLookup>().Description,
                        prevStatus.Previous, progress.CurrentProgress, progress.Max); 
                }));
                
                // The parallel command is driven inline by yielding each value it produces, so
                // this command finishes only when that enumeration ends.
                foreach (object context in command)
                {
                    yield return context;
                }
            }
        }
    }
}
