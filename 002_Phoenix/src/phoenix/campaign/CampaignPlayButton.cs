/*
 * Starts a campaign match from the node that is available in the currently selected color. Each
 * model refresh records a game ID from that color's nodes. StartGame then runs a chained command
 * sequence in this order: block all input, select the next node and play its animation, start the
 * campaign game with the stored ID, remove the block, and play the match. The blocking context is
 * kept in a field so that the later step removes the same instance the first step added.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.input.context;
using System.Linq;
using phoenix.animation.commands;
using phoenix.campaign.command;
using phoenix.enums;
using phoenix.match.commands;
using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix.campaign
{

    public sealed class CampaignPlayButton : VersionedSubscriber<CampaignNodesData>
    {
        private const string PlayCampaignAnimTag = "PlayCampaignButtonAnim";

        [SerializeField]
        private float postPlayDetailsPauseSecs = 1.25f;

        private solnerex.core.match.SolitaireID gameID;
        /// <summary>
        /// This private flag is only ever set to true, so StartGame runs its chain at most once per
        /// instance.
        /// </summary>
        private bool requestedGame;

        private InputContext blockingInputContext;

        protected override void dirtyUpdate()
        {
            setGameID();
        }

        private void setGameID()
        {
            // The loop does not stop early, so it keeps the ID of the last Available node in the
            // list.
            foreach(var node in model.Nodes[model.SelectedNodesColor])
            {
                var nodeData = node.GetOne<NodeData>();
                if(nodeData.Status == OpponentStatus.Available)
                {
                    gameID = nodeData.SolitaireID;
                }
            }
        }

        public void StartGame()
        {
            if(!requestedGame)
            {
                requestedGame = true;
                CommandUtil.Execute(createBlockingInputContext()
                                        .Then(selectDetailsForNextNode())
                                        .Then(new StartCampaignGame(gameID, null))
                                        .Then(removeBlockingInputContext())
                                        .Then(new PlayMatch()));
            }
        }

        private IEnumerator selectDetailsForNextNode()
        {
            // First throws if the selected color has no Available node.
            var nextNodeComposition = model.Nodes[model.SelectedNodesColor].First(x => x.GetOne<NodeData>().Status == OpponentStatus.Available);
            var selectedData = model.GetOne<SelectedData>();
            // The pause only happens when the selection actually changes, so reselecting the
            // current node does not add a delay.
            bool shouldWait = selectedData.Selected != nextNodeComposition;
            selectedData.Selected = nextNodeComposition;
            yield return new PlayContextualBlockingAnimations(PlayCampaignAnimTag, 30);
            if(shouldWait)
            {
                yield return new WaitForSeconds(postPlayDetailsPauseSecs);
            }
        }

        /// <summary>
        /// An input context with no selectables or actions is pushed so that input stays blocked
        /// while the chain runs.
        /// </summary>
        private IEnumerator createBlockingInputContext()
        {
            blockingInputContext = new InputContext(Enumerable.Empty<UnityEngine.UI.Selectable>(), Enumerable.Empty<UnityEngine.UI.Selectable>(), Enumerable.Empty<solnerex.core.InputAction>(), true, 0);
            EventSystem.current.GetComponent<solnerex.core.input.context.InputContextManager>().AddContext(blockingInputContext);
            yield break;
        }

        private IEnumerator removeBlockingInputContext()
        {
            // This must run before PlayMatch, otherwise the blocking context would stay on the
            // manager.
            EventSystem.current.GetComponent<solnerex.core.input.context.InputContextManager>().RemoveContext(blockingInputContext);
            blockingInputContext = null;
            yield break;
        }
    }
}
