/*
 * Play button for the boss. On each dirty update it records the solitaire ID of an Available
 * colourless node. StartGame has two paths. For a completed boss, it presents pending rewards and
 * returns to landing. Otherwise, it runs deck selection and starts the campaign game inside the
 * boss context.
 */
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.matchmaking;
using phoenix.campaign.command;
using phoenix.command;
using phoenix.enums;
using phoenix.match.commands;
using phoenix.matchmaking;
using phoenix.rewards.commands;

namespace phoenix.campaign
{
    public sealed class CampaignBossPlayButton : VersionedSubscriber<CampaignNodesData>
    {
        SolitaireID gameID;

        protected override void dirtyUpdate()
        {
            setGameID();
        }

        void setGameID()
        {
            // If several nodes are Available, the last one wins. If none are, gameID keeps its
            // previous value.
            foreach (var node in model.Nodes[Colors.Colorless])
            {
                var nodeData = node.GetOne<NodeData>();
                if (nodeData.Status == OpponentStatus.Available)
                {
                    gameID = nodeData.SolitaireID;
                }
            }
        }

        public void StartGame()
        {
            if (model.Composition.GetOne<IsCompleteData>().IsComplete)
            {
                CommandUtil.Execute(new PresentAllPendingRewardsToPlayer(false).Then(new GoToLanding(null)));
            }
            else
            {
                // When the match request fails, deck selection reopens with the chosen deck;
                // otherwise the match is played.
                var selectDeckCommand = new SelectDeck(GameModes.Campaign, selectDeck =>
                    new StartCampaignGame(gameID, selectDeck).ThenEither<StartCampaignGame>(
                        startMatch => startMatch.RequestState.Status == solnerex.core.matchmaking.Statuses.Failed,
                        new SelectDeck(selectDeck),
                        new PlayMatch()));

                // The boss context is created before deck selection and ended after the whole
                // chain.
                CommandUtil.Execute(new CreateContext(BossNode.ContextName).Then(selectDeckCommand).Then(new EndContext(BossNode.ContextName)));
            }
        }
    }
}
