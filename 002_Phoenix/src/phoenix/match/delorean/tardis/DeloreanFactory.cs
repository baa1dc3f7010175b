using solnerex.core;
using solnerex.core.commands;

namespace phoenix.match.delorean.tardis
{
    /// Builds the current match's delorean: the selection side on the match's SelectionTimeline, the animations on
    /// the queue given, split by the game's DeloreanRules.
    public static class DeloreanFactory
    {
        public static Delorean Get(ICommandQueue animationQueue)
        {
            // Needs a current MatchQueues and a findable CommandExecutor when called.
            var selection = new SequenceAwareSelectionQueue(MatchQueues.Find().GetSelectionTimeline(), Finder.FindOrThrow<CommandExecutor>(), SelectionFactory.Instance);
            return new Delorean(selection, animationQueue, DeloreanRules.Instance);
        }
    }
}
