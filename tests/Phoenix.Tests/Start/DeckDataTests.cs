using System;
using System.Collections.Generic;
using System.Linq;
using deckbuilder;
using phoenix.attributes;
using phoenix.cards.renderComponents;
using phoenix.data;
using phoenix.data.deck.validation;
using phoenix.deckeditor.data;
using phoenix.enums;
using phoenix.localization.commands;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.localization;
using solnerex.core.localization.service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// A deck's data as the game composes it beside its DeckComponent: name, permissions, colours; and the deck rules.
    public class DeckDataTests : TestEngine
    {
        readonly Archetypes archetypes;

        public DeckDataTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            Create<LocalizationProvider>();
            Run(new InitializeLocalization(TextLocalization.Locale.en, false));
            archetypes = Create<Archetypes>();
        }

        static void set<T>(MutableAttributes attributes, AttributeDefinition<T> definition, T value)
        {
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<T>(definition.Key, value, value, default(T)) });
        }

        ArchetypeID card(CardTypes type, params Colors[] colors)
        {
            return card(new MutableAttributes(), type, colors);
        }

        ArchetypeID card(MutableAttributes attributes, CardTypes type, params Colors[] colors)
        {
            set(attributes, PhoenixAttributes.CardType, (CardTypes?)type);
            set(attributes, PhoenixAttributes.ColorList, colors);
            var id = new ArchetypeID(Guid.NewGuid());
            archetypes.Set(new[] { PhoenixArchetypes.CreateArchetype(id, attributes) });
            return id;
        }

        static DeckComponent deck(string name, MutableAttributes attributes, params ArchetypeID[] cards)
        {
            var component = new DeckComponent(new DeckID(Guid.NewGuid()), name, new Dictionary<string, Pile> { { "GeneralPile", new Pile(cards) } }, null, attributes);
            new DataComposition().Add(component);
            return component;
        }

        static ArchetypeID[] copies(ArchetypeID id, int count)
        {
            return Enumerable.Repeat(id, count).ToArray();
        }

        [Fact]
        public void ADeckShowsTheNameItsServerAttributeGivesElseThePlayersAndTheEditorFallsBackToUnnamed()
        {
            var attributes = new MutableAttributes();
            var embers = deck("Embers", attributes);
            embers.Composition.Add(new DeckNameData(embers.GetAttribute(PhoenixAttributes.DeckName)));
            var provider = Create<SubscriptionProvider>();
            provider.Data = embers.Composition;
            var label = new GameObject("name");
            label.transform.SetParent(provider.transform);
            label.AddComponent<Text>();
            label.AddComponent<DeckNameRenderer>();
            EngineLoop.Frame();
            Assert.Equal("Embers", label.GetComponent<Text>().text);

            set(attributes, PhoenixAttributes.DeckName, (LocalizableText)"$$$login.loadedData$$$");
            Assert.Equal("Ready.", embers.GetOne<DeckNameData>().Name);

            var unnamed = deck("", new MutableAttributes());
            unnamed.Composition.Add(new DeckNameData(unnamed.GetAttribute(PhoenixAttributes.DeckName)));
            var editorName = new DeckName(true);
            editorName.LoadWith(embers);
            Assert.Equal("Ready.", editorName.Name);
            editorName.LoadWith(unnamed);
            Assert.True(editorName.IsUnnamed());
        }

        [Fact]
        public void PermissionsFollowTheDecksCannotAttributes()
        {
            var attributes = new MutableAttributes();
            set(attributes, PhoenixAttributes.CannotEditDeck, (bool?)true);
            var permissions = new DeckPermissionsData(attributes);
            var version = permissions.Version;
            Assert.False(permissions.AllowEdit);
            Assert.True(permissions.AllowClone && permissions.AllowDelete && permissions.AllowRename);

            set(attributes, PhoenixAttributes.CannotDeleteDeck, (bool?)true);
            Assert.False(permissions.AllowDelete);
            Assert.NotEqual(version, permissions.Version);
        }

        [Fact]
        public void TenCardsOfAColourMakeItAMainColourFewerAPartialOneAndPowersDoNotCount()
        {
            var fire = card(CardTypes.Unit, Colors.Fire);
            var shadowSpell = card(CardTypes.Spell, Colors.Shadow);
            var timePower = card(CardTypes.Power, Colors.Time);
            var cards = copies(fire, 10).Concat(copies(shadowSpell, 3)).Concat(copies(timePower, 20)).ToArray();
            var colors = new DeckColorsData();
            deck("Embers", null, cards).Composition.Add(colors);

            Assert.Equal(new[] { Colors.Fire }, colors.ToArray());
            Assert.Equal(new[] { Colors.Shadow }, colors.PartialColors);
        }

        [Fact]
        public void TheConstructedRulesCountCopiesPairedWithPremiumsThePowerShareAndTheDeckSize()
        {
            var power = card(CardTypes.Power, Colors.Fire);
            var units = Enumerable.Range(0, 11).Select(i => card(CardTypes.Unit, Colors.Fire)).ToArray();
            var premium = card(CardTypes.Unit, Colors.Fire);
            var withPremium = new MutableAttributes();
            set(withPremium, PhoenixAttributes.PremiumID, premium);
            var common = card(withPremium, CardTypes.Unit, Colors.Fire);
            var validator = new DeckValidator(new IDeckRule[] { new InstanceRule(4, new HashSet<ArchetypeID> { power }) },
                new Dictionary<string, IDeckRule[]>
                {
                    { "GeneralPile", new IDeckRule[] { new MaxCountRule(DeckConstants.Default.MaxDeckCount), new MinCountRule(DeckConstants.Default.MinDeckCount), new ManaRule(1.0f / 3, 2.0f / 3) } },
                    { "SideboardPile", new IDeckRule[] { new MaxCountRule(DeckConstants.Default.MaxSideboardCount) } },
                });
            var main = copies(power, 30).Concat(units.SelectMany(u => copies(u, 4))).Concat(copies(common, 2)).Concat(copies(premium, 2)).ToList();
            List<ValidationError> errors;

            Assert.True(validator.Validate(new Dictionary<string, IDictionary<ArchetypeID, int>> { { "GeneralPile", new Pile(main) } }, out errors));

            Assert.False(validator.Validate(new Dictionary<string, IDictionary<ArchetypeID, int>> { { "GeneralPile", new Pile(main.Concat(new[] { premium })) } }, out errors));
            Assert.Equal(new[] { InstanceRule.errorCode }, errors.Select(e => e.ErrorCode));

            Assert.False(validator.Validate(new Dictionary<string, IDictionary<ArchetypeID, int>> { { "GeneralPile", new Pile(main.Where(c => c != units[0] && c != units[1])) } }, out errors));
            Assert.Equal(new[] { MinCountRule.errorCode }, errors.Select(e => e.ErrorCode));

            Assert.False(validator.Validate(new Dictionary<string, IDictionary<ArchetypeID, int>> { { "GeneralPile", new Pile(main.Where(c => !units.Take(6).Contains(c)).Concat(copies(power, 60))) } }, out errors));
            Assert.Equal(new[] { ManaRule.errorCode }, errors.Select(e => e.ErrorCode));
            Assert.Equal("validation.errors.tooMuchMana", errors[0].Error.ID);
        }
    }
}
