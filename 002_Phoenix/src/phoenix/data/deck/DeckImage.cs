/*
 * Picks a deck's image name from the first entry in its avatar pile, falling back to a fixed
 * default avatar archetype when that pile is missing or empty. The image attribute's value takes
 * precedence only when the default avatar is used. The version combines the attribute's and the
 * deck's versions.
 */
using UnityEngine;
using solnerex.core.deck;
using solnerex.core.attributes;
using solnerex.core.archetypes;
using solnerex.core;
using phoenix.data.Cards;
using System.Linq;

namespace phoenix.data.deck
{
    class DeckImage : ImageLookup
    {
        protected readonly IAttribute<string> imageAttr;
        protected readonly DeckComponent deck;
        private static readonly ArchetypeID DefaultAvatarId = new ArchetypeID("ba4ac25e-3d79-41ee-a93a-78224632e693");

        public DeckImage(IAttribute<string> imageAttr, DeckComponent deck)
        {
            this.imageAttr = imageAttr;
            this.deck = deck;
        }

        public override ulong Version
        {
            get
            {
                return imageAttr.Version + deck.Version;
            }
        }

        protected override string imageName()
        {
            // Existence and count are both checked, so an absent or empty pile falls back to the
            // default archetype.
            bool valueExists = deck.Piles.ContainsKey("AvatarPile") && deck.Piles["AvatarPile"].Count > 0;
            ArchetypeID id = valueExists ? deck.Piles["AvatarPile"].ToArray().First() : DefaultAvatarId;
            // The chosen archetype's image name goes through L.LT on every call, including calls
            // that end up returning the attribute value instead.
            string defaultImage = L.LT(Finder.FindOrThrow<Archetypes>().All[id].GetOne<ImageLookup>().ImageName);
            //if they don't have an avatar equipped, use the attribute image
            if (id != DefaultAvatarId)
            {
                return defaultImage;
            }
            // A null attribute value falls back to the default archetype's image.
            return imageAttr.Value ?? defaultImage;
        }
    }
}
