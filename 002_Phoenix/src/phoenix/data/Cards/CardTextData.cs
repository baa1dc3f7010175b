/*
 * Supplies the text lookup with each child ability's game-text attribute. It exposes the child
 * list's version so callers can tell when abilities were added or removed.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;

namespace phoenix.data.Cards
{
    public sealed class CardTextData : ITextLookupSource
    {
        private readonly IVersionedList<solnerex.core.match.EntityComponent> children;

        public CardTextData(IVersionedList<solnerex.core.match.EntityComponent> children)
        {
            this.children = children;
        }

        public ulong AbiltiyListVersion
        {
            get { return children.Version; }
        }

        public void GetAbilityTexts(IList<solnerex.core.attributes.IAttribute<solnerex.core.localization.LocalizableText>> texts, IList<solnerex.core.attributes.IHasAttributes> attrs)
        {
            // Appends to both lists in step without clearing them, so texts[i] belongs to attrs[i]
            // only if both lists started at the same length.
            foreach(solnerex.core.match.EntityComponent ability in children)
            {
                attrs.Add(ability);
                texts.Add(ability.GetAttribute<solnerex.core.localization.LocalizableText>(phoenix.attributes.PhoenixAttributes.GameText));
            }
        }
    }
}
