/*
 * Wraps a card's type, supertype, subtype, rarity, set, number and premium attributes. From them
 * it derives the localized type line, the mana flags, the visual card category and a collection
 * sort order. Missing values fall back to defaults: no subtypes or supertypes read as empty
 * arrays, the set number as 1, the card number as -1 and the flags as false. Version sums all
 * eight attribute versions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using solnerex.core.util;
using solnerex.core.data.composition;
using solnerex.core.localization;
using phoenix.attributes;
using phoenix.enums;

namespace phoenix.data.Cards
{
    public sealed class CardTypeData : DataComponent, IVersionedModel, IComparable<CardTypeData>
    {
        /// <summary>
        /// One builder is reused by every instance and cleared at the start of each
        /// FormattedTypeLine call, rather than a new builder being created per call.
        /// </summary>
        private static readonly StringBuilder cachedSb = new StringBuilder();
        private readonly solnerex.core.attributes.IAttribute<bool?> advancedMana;
        private readonly solnerex.core.attributes.IAttribute<int?> cardNumber;
        private readonly solnerex.core.attributes.IAttribute<Subtypes[]> cardSubType;
        private readonly solnerex.core.attributes.IAttribute<Supertypes[]> cardSuperTypeList;
        private readonly solnerex.core.attributes.IAttribute<CardTypes?> cardType;
        private readonly solnerex.core.attributes.IAttribute<bool?> isPremium;
        private readonly solnerex.core.attributes.IAttribute<Rarities?> rarity;
        private readonly solnerex.core.attributes.IAttribute<int?> setNumber;
        private static readonly Supertypes[] emptySupertypes = new Supertypes[0];
        private static readonly Subtypes[] emptySubtypes = new Subtypes[0];

        public CardTypeData(solnerex.core.attributes.IHasAttributes attributes)
        {
            cardType = attributes.GetAttribute<CardTypes?>(PhoenixAttributes.CardType);
            cardSuperTypeList = attributes.GetAttribute<Supertypes[]>(PhoenixAttributes.SupertypeList);
            cardSubType = attributes.GetAttribute<Subtypes[]>(PhoenixAttributes.SubtypeList);
            advancedMana = attributes.GetAttribute<bool?>(PhoenixAttributes.AdvancedMana);
            rarity = attributes.GetAttribute<Rarities?>(PhoenixAttributes.Rarity);
            setNumber = attributes.GetAttribute<int?>(PhoenixAttributes.SetNumber);
            cardNumber = attributes.GetAttribute<int?>(PhoenixAttributes.CardNumber);
            isPremium = attributes.GetAttribute<bool?>(PhoenixAttributes.IsPremium);
        }

        private CardTypeData(CardTypeData other)
        {
            cardType = other.cardType;
            cardSuperTypeList = other.cardSuperTypeList;
            cardSubType = other.cardSubType;
            advancedMana = other.advancedMana;
            rarity = other.rarity;
            setNumber = other.setNumber;
            cardNumber = other.cardNumber;
            isPremium = other.isPremium;
        }

        public CardTypes? CardType { get { return cardType.Value; } }
        public Rarities? Rarity { get { return rarity.Value; } }
        /// <summary>
        /// The default set of 1 and card number of -1 also feed CompareTo, so cards that lack these
        /// values sort together.
        /// </summary>
        public int SetNumber { get { return setNumber.Value ?? 1; } }
        public int CardNumber { get { return cardNumber.Value ?? -1; } }

        public string FormattedTypeLine
        {
            get
            {
                cachedSb.Length = 0;
                IList<Subtypes> subs = this.SubTypes;
                // The exact pairs Relic+Weapon and Cursed+Relic, in either order and with no other
                // subtype, map to a single localized name instead of two words.
                if (subs.Count == 2 && subs.Contains(Subtypes.Relic) && subs.Contains(Subtypes.Weapon))
                {
                    return L.LT("enum.phoenix.enums.SpecialTypes.RelicWeapon");
                }
                if (subs.Count == 2 && subs.Contains(Subtypes.Cursed) && subs.Contains(Subtypes.Relic))
                {
                    return L.LT("enum.phoenix.enums.SpecialTypes.CursedRelic");
                }
                // In Russian, subtypes are joined with a comma unless Fast is among them; every
                // other case uses a space.
                string separationstring = TextLocalization.CurrentLocale == TextLocalization.Locale.ru && !subs.Contains(Subtypes.Fast) ? ", " : " ";
                for (int i = 0; i < subs.Count; i++)
                {
                    if (cachedSb.Length > 0) { cachedSb.Append(separationstring); }
                    string localizedsub = EnumUtil.LocalizeValue(subs[i]);
                    // True for every subtype after the first, because a separator was just
                    // appended, so in Russian those parts are lowercased. Example: subtypes A and
                    // B in Russian give "A, b", with each part localized.
                    if (cachedSb.Length > 0 && TextLocalization.CurrentLocale == TextLocalization.Locale.ru)
                    {
                        localizedsub = localizedsub.ToLower(); //this is a direct hack to make russians happy.
                    }
                    cachedSb.Append(localizedsub);
                }
                return cachedSb.ToString();
            }
        }

        public IList<Supertypes> CardSuperTypeList { get { return cardSuperTypeList.Value ?? emptySupertypes; } }

        public IList<Subtypes> SubTypes { get { return cardSubType.Value ?? emptySubtypes; } }

        /// <summary>
        /// Advanced mana counts as mana whatever its card type, and plain Power cards count as mana
        /// too.
        /// </summary>
        public bool IsMana { get { return (CardType == CardTypes.Power && CardType != null) || this.IsAdvancedMana; } }

        public bool IsFreeMana { get { return (CardType == CardTypes.Power && CardType != null) && !this.IsAdvancedMana; } } //Advanced mana aren't considered free-mana

        public bool IsAdvancedMana { get { return advancedMana.Value ?? false; } }

        /// <summary>
        /// A null supertype array reads as not unique.
        /// </summary>
        public bool IsUnique { get { return cardSuperTypeList.Value != null && cardSuperTypeList.Value.ArrayContains(Supertypes.Unique, SupertypesComparer.Default); } }
        public bool IsPremium { get { return isPremium.Value ?? false; } }

        public ulong Version { get { return cardType.Version + cardSuperTypeList.Version + cardSubType.Version + advancedMana.Version + rarity.Version + setNumber.Version + cardNumber.Version + isPremium.Version; } }

        public VisualCardTypes GetVisualType()
        {
            // A null card type is treated as Invalid and falls to the default branch.
            switch (CardType ?? CardTypes.Invalid)
            {
                case CardTypes.Item:
                // Items are drawn as attachments only when they carry a Relic, Curse or Weapon
                // subtype; any other item throws NotSupportedException, naming its first subtype
                // or "none".
                if (HasSubtype(Subtypes.Relic) || HasSubtype(Subtypes.Curse) || HasSubtype(Subtypes.Weapon))
                    {
                        return VisualCardTypes.Attachment;
                    }
                    throw new NotSupportedException(string.Format("No VisualCardType for item CardType {0}, SubType {1}", CardType, this.SubTypes.Count > 0 ? (object)this.SubTypes[0] : "none"));
                case CardTypes.Power: return VisualCardTypes.Power;
                case CardTypes.Spell: return VisualCardTypes.Spell;
                case CardTypes.Unit: return VisualCardTypes.Unit;
                default: return VisualCardTypes.Invalid;
            }
        }

        /// <summary>
        /// A linear scan of the subtype list, which returns false when no subtypes are set.
        /// </summary>
        public bool HasSubtype(Subtypes subtype)
        {
            IList<Subtypes> subs = this.SubTypes;
            for (int i = 0; i < subs.Count; ++i)
            {
                if (subs[i] == subtype)
                {
                    return true;
                }
            }
            return false;
        }

        public int CompareTo(CardTypeData other)
        {
            // Orders by set, then by card number, then puts the non-premium copy before the
            // premium one; other must not be null. Example: set 2 card 5 against set 2 card 7
            // gives -2, and identical numbers where only the second card is premium give -1.
            int compare = this.SetNumber - other.SetNumber;
            if (0 == compare)
            {
                compare = this.CardNumber - other.CardNumber;
                if (0 == compare && this.IsPremium != other.IsPremium)
                {
                    compare = this.IsPremium ? 1 : -1;
                }
            }
            return compare;
        }

        public override string ToString()
        {
            return string.Format("CardTypeData: {0}\n" + "  Set Number: {1}", this.FormattedTypeLine, this.SetNumber);
        }

        public override DataComponent Clone()
        {
            // The clone shares the same attribute objects as its source.
            return new CardTypeData(this);
        }
    }

}
