/*
 * Highlights the first player's playmat area while an entity is dragged toward play during the
 * tutorial. Starting a drag turns the highlight on only when the current selection choice is an
 * ActionsNode. Stopping a drag turns it off whatever the choice. Outside the tutorial both calls
 * return without effect.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;


using phoenix.attributes;
using solnerex.core.match;
using phoenix.advancedCampaign;

namespace phoenix
{
    [RequireComponent(typeof(PlaymatAreaHinter))]
    public class TutorialPlayHinter : MonoBehaviour
    {
        public PlaymatAreaHinter PlaymatAreaHinter
        {
            // Fetched on every access; RequireComponent keeps a PlaymatAreaHinter on the same
            // GameObject.
            get { return GetComponent<PlaymatAreaHinter>(); }
        }

        Selection selection;
        AdvancedCampaignProvider campaignProvider;

        void Start()
        {
            this.selection = Finder.FindOrThrow<Selection>();
            this.campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
        }

        public void OnStartedDraggingEntityToPlay(EntityComponent entity)
        {
            if (!this.shouldShowTutorialHinting())
            {
                return;
            }
            if (this.selection.CurrentChoice is ActionsNode)
            {
                this.PlaymatAreaHinter.Player1AreaHighlighted = true;
            }
        }

        public void OnStoppedDraggingEntityToPlay(EntityComponent entity)
        {
            if (!this.shouldShowTutorialHinting())
            {
                return;
            }
            this.PlaymatAreaHinter.Player1AreaHighlighted = false;
        }

        bool shouldShowTutorialHinting()
        {
            return this.campaignProvider.InTutorial;
        }
    }
}
