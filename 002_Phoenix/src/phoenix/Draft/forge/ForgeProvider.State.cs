using System.Linq;
using solnerex.core.draft.serialization;
using phoenix.data;

namespace phoenix.Draft.forge
{
    /// The forge's reading of the server's draft state: the offer to pick from and the cards picked so far.
    public partial class ForgeProvider
    {
        /// <summary>
        /// Offer and previous picks are added on every update. Without a Picking sub-state, the
        /// offer is cleared and RemainingPicks becomes 0.
        /// </summary>
        protected virtual void updateWithState(DraftUserState newState)
        {
            cachedState = newState;
            var picking = newState.CurrentSubState as Picking;
            if (picking != null)
            {
                data.RemainingPicks = picking.RemainingPicks;
                data.Pack = picking.SelectionInfo.PackNum;
                data.AddItems(ArchetypeSourceData.Sources.Collection, picking.SelectionInfo.Choices);
                if (newState.Collection != null)
                {
                    data.AddItems(ArchetypeSourceData.Sources.Deck, newState.Collection.PreviousPicks.Select(pick => pick.Item1));
                }
            }
            else
            {
                data.RemainingPicks = 0;
                data.Clear(ArchetypeSourceData.Sources.Collection);
            }
            // Set last, so Loaded turns true only after the areas reflect newState. Pick sets it
            // back to false.
            data.Loaded = true;
        }
    }
}
