/*
 * Hides the cards attached under any entity that sits directly in play. start looks up the match
 * data once. On each update, updateCards walks every match entity that is introduced and shown.
 * For each card or player whose parent is neither a card nor a player, it passes false to
 * setVisibility for every card child, using the parent's transform.
 */
using System.Collections.Generic;
using phoenix.data;
using phoenix.match.data;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;

public sealed class AttachmentsLayout : RenderRequester
{
	public AttachmentsLayout() : base()
	{
	}
    private AnimationMatchData match;
    public override int Layer { get { return 32; } }

    protected override void start()
    {
        // Looked up only once here; updateCards dereferences match on every call, so the match
        // data must be findable when start runs.
        Finder.TryFind(out match);
    }

    protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
    {
        if(match.Initialized)
        {
            // find all cards that are in play
            foreach(var item in match.Entities.All)
            {
                var npe = item.Value;
                VisibilityConfiguration config;
                // Only entities already introduced and present in this update's shown set qualify;
                // their configuration supplies the transform reused for the attachments.
                if(npe.Introduced && cards.TryGetValue(npe, out config) && config.Show)
                {
                    // card is in play if it is a player or card, and its parent is a player
                    // any cards underneath this will be an attachment

                    var inPlay = (EntityUtil.IsCard(npe) || EntityUtil.IsPlayer(npe)) 
                        && !EntityUtil.IsCard(npe.Parent) && !EntityUtil.IsPlayer(npe.Parent);
                    if(inPlay)
                    {
                        for(int i = 0; i < npe.Children.Count; i++)
                        {
                            var attached = npe.Children[i];
                            if(EntityUtil.IsCard(attached))
                            {
                                // Only card children are affected; non-card children of an in-play
                                // entity are left as they are.
                                setVisibility(cards, attached, config.Transform, false);
                            }
                        }
                    }
                }
            }
        }
    }
}
