using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;

namespace phoenix.dailyQuests
{
    /// A daily quest's reroll: allowed while the server says a reroll is available; asks for the quest to be replaced,
    /// then for the reroll's availability again.
    public sealed class RerollButtonQuestRenderer : VersionedSubscriber<QuestData>
    {
        public bool CanReroll
        {
            // Also false before the renderer has a quest.
            get { return model != null && PhoenixDailyQuests.Find().CanReroll; }
        }

        public void Reroll()
        {
            Finder.FindOrThrow<SessionProvider>().Write(new RerollDailyQuest { AchievementID = model.ID });
            // Re-asks availability after the request, so CanReroll stays false until the new
            // answer arrives.
            CommandUtil.Execute(PhoenixDailyQuests.Find().UpdateRerollTime());
        }

        protected override void dirtyUpdate()
        {
        }
    }
}
