/*
 * Supplies a card's ability texts outside a match by resolving the ability IDs in the card's
 * AbilityDefs attribute against a shared AbilitiesProvider. Its version is the attribute's
 * version. GetAbilityTexts appends each resolved ability and its game text to two parallel lists.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.abilities;
using solnerex.core.attributes;
using solnerex.core.localization;
using solnerex.core.match;
using phoenix.attributes;

namespace phoenix.data.Cards
{
    public sealed class NonMatchCardText : ITextLookupSource
    {
        public NonMatchCardText(IHasAttributes attributes)
        {
            abilitiesAttr = attributes.GetAttribute<AbilityID[]>(PhoenixAttributes.AbilityDefs);
        }

        /// <summary>
        /// Found on first need and shared by all instances.
        /// </summary>
        private static AbilitiesProvider abilities;
        private readonly IAttribute<AbilityID[]> abilitiesAttr;

        private IEnumerable<AbilityComponent> Abilities
        {
            get
            {
                // With no IDs, the provider is never looked up and nothing is yielded.
                if (abilitiesAttr.Value != null && abilitiesAttr.Value.Length > 0)
                {
                    if (abilities == null)
                    {
                        abilities = Finder.FindOrThrow<AbilitiesProvider>();
                    }

                    AbilityComponent comp;
                    AbilityID[] defs = abilitiesAttr.Value;
                    for (var i = 0; i < defs.Length; i++)
                    {
                        // IDs missing from the provider are skipped, so fewer abilities than IDs
                        // may come back.
                        if (abilities.All.TryGetValue(defs[i], out comp))
                        {
                            yield return comp;
                        }
                    }
                }
            }
        }

        public ulong AbiltiyListVersion
        {
            get { return abilitiesAttr.Version; }
        }

        public void GetAbilityTexts(IList<IAttribute<LocalizableText>> texts, IList<IHasAttributes> attrs)
        {
            // Appends to both lists without clearing them, adding one entry to each per ability,
            // so attrs[i] stays the owner of texts[i].
            foreach (var a in Abilities)
            {
                attrs.Add(a);
                texts.Add(a.GetAttribute<LocalizableText>(PhoenixAttributes.GameText));
            }
        }
    }
}
