using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;

namespace solnerex.core.rendererManagement
{
    /// One that says, at its layer, where and how the card compositions it knows are shown.
    public interface IRenderRequester
    {
        int Layer { get; }

        void UpdateCards(IDictionary<DataComposition, VisibilityConfiguration> cards);
    }
}
