using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using game.src.cheats;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.localization;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.wargServer;
using phoenix.cheats;
using phoenix.match.commands;
using solnerex.core.cheats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Common
{
    public class CheatTests : TestEngine
    {
        readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;
        readonly InputField input;
        readonly RunCheatFromInputFieldText runner;

        public CheatTests()
        {
            var panel = new GameObject("CheatPanel");
            panel.AddComponent<PhoenixCheatDefinitionSource>();
            var cheats = panel.AddComponent<Cheats>();
            input = panel.AddComponent<InputField>();
            runner = panel.AddComponent<RunCheatFromInputFieldText>();
            set(runner, "input", input);
            set(runner, "cheats", cheats);
            Console.SetOut(log);
        }

        public override void Dispose()
        {
            Console.SetOut(console);
            base.Dispose();
        }

        static void set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void ACheatTypedInTheFieldRunsItsClientCommand()
        {
            Create<DebugTimer>("GameTimer");
            input.text = "ShowTimers";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Contains("Activating gameTimer:GameTimer", log.ToString());
        }

        [Fact]
        public void AnUnknownCheatRunsNothing()
        {
            input.text = "godmode 3";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            Assert.Contains("Error: Unknown cheat: godmode", log.ToString());
            Assert.DoesNotContain("Activating", log.ToString());
        }
    
        /// The scene of a game in combat: the session, the selection with an attacker offer and the animated match.
        MultipleSelectionWithTargetsNode combatOffer(AsyncWargSession session, out Selection selection)
        {
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            Create<AnimationMatchData>().Initialize(new GameID("g1"), new PhoenixEntities());
            selection = Create<Selection>();
            var target = new List<EntityID> { new EntityID(20) };
            var offer = new MultipleSelectionWithTargetsNode(new Dictionary<EntityID, IList<EntityID>> { { new EntityID(7), target }, { new EntityID(9), target } }, (attacker, defender) => { });
            selection.CurrentOffer = offer;
            selection.CurrentChoice = offer;
            foreach (var attacker in new[] { 7, 9 })
            {
                offer.Select(new EntityID(attacker));
                offer.Advance();
                ((IEntityListSelection)selection.CurrentChoice).Select(new EntityID(20));
            }
            return offer;
        }

        [Fact]
        public void KillTakesBackTheChosenAttackersSendsABacktrackForTheGameAndEndsTheOffer()
        {
            var session = new AsyncWargSession();
            Selection selection;
            var offer = combatOffer(session, out selection);

            input.text = "kill";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.Empty(offer.PreviousSelections);
            Assert.Null(selection.CurrentOffer);
            Assert.Null(selection.CurrentChoice);
            string json;
            Assert.True(session.TryTakeOutgoing(out json));
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"BacktrackCombatSelection\",\"gameID\":\"g1\"}"), JObject.Parse(json)));
            Assert.False(session.TryTakeOutgoing(out json));
        }

        [Fact]
        public void KillOutsideACombatChoiceSendsNothing()
        {
            var session = new AsyncWargSession();
            Selection selection;
            combatOffer(session, out selection);
            selection.CurrentOffer = new NotACombatChoice();

            input.text = "kill";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            EngineLoop.Frame();

            string json;
            Assert.False(session.TryTakeOutgoing(out json));
        }

        class NotACombatChoice : ISelectionRoot
        {
            public void Advance() { }
        }

        static ArchetypeComponent archetype(string id, string name, CardTypes type, bool premium = false)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, type, type, null),
                new ReadOnlyAttribute<LocalizableText>(PhoenixAttributes.Name.Key, name, name, null),
                new ReadOnlyAttribute<bool?>(PhoenixAttributes.IsPremium.Key, premium, premium, null),
            });
            return PhoenixArchetypes.CreateArchetype(new ArchetypeID(id), attributes);
        }

        [Fact]
        public void TheCheatParserTurnsATypedCardNameOrIdIntoTheArchetypeID()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            const string dragon = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01";
            const string elder = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02";
            const string shiny = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03";
            const string avatar = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d04";
            Create<Archetypes>().Set(new[]
            {
                archetype(elder, "Elder Fire Dragon of the Peaks", CardTypes.Unit),
                archetype(dragon, "Fire Dragon", CardTypes.Unit),
                archetype(shiny, "Fire Drake", CardTypes.Unit, premium: true),
                archetype(avatar, "Firestarter", CardTypes.Avatar),
            });
            var parser = new PhoenixCheatParser();
            var none = Enumerable.Empty<Tuple<CheatArgumentDefinition, string>>();

            // the words typed match in order, in any case; the shortest name that matches wins
            Assert.Equal(dragon, parser.ParseArchetypeIDParam("fire drag", none));
            Assert.Equal(elder, parser.ParseArchetypeIDParam("elder peaks", none));
            // an id is taken as it is; premium cards and avatars are not cards to give
            Assert.Equal(shiny, parser.ParseArchetypeIDParam(shiny, none));
            Assert.Equal(string.Empty, parser.ParseArchetypeIDParam("drake", none));
            Assert.Equal(string.Empty, parser.ParseArchetypeIDParam("starter", none));
        }
    }
}
