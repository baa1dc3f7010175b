using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.localization;

namespace phoenix.data.Cards
{
    /// Where a card's ability texts come from (the ability definitions, or a match entity's children), with their attributes.
    public interface ITextLookupSource
    {
        /// <summary>
        /// Changes when the ability list changes, so texts gathered earlier can be gathered again.
        /// </summary>
        ulong AbiltiyListVersion { get; }

        void GetAbilityTexts(IList<IAttribute<LocalizableText>> texts, IList<IHasAttributes> attrs);
    }
}
