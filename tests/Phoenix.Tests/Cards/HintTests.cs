/*
 * Builds a minimal match client: selection with its override, entities, parser, queues, animation
 * data, timers, message consumer and the Hinter. It feeds that client server JSON through one
 * AsyncWargSession. The game state gives entities 2 and 3 as the players, 4 and 5 under them,
 * cards 6 and 7 owned by 1001 and card 8 owned by 2002. An offer naming cards 6 and 7 must set
 * card 6's forcedAttack and card 7's weakHint while leaving card 8 bare. After card 6 is chosen,
 * it must show unselectHint and card 7 must lose its hint.
 */
using phoenix.attributes;
using phoenix.cards.renderComponents;
using phoenix.data;
using phoenix.match;
using phoenix.match.selection;
using Phoenix.Tests.UI;
using solnerex.core.attributes;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// A card's hints in the match: the Hinter gives each AnimateHintState what the server's offer makes of its card (one
    /// to choose, with the offer's hint of how good a choice; one chosen, to take back; or none), which its animator shows.
    public class HintTests : UiTest
    {
        /// <summary>
        /// One session shared by StartSession and receive, so every injected message reaches the
        /// components listening to it.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();

        void receive(string type, string fields)
        {
            // Wraps a message type and extra JSON with the fixed game ID; fields must begin with a
            // comma, e.g. receive("MatchFound", ",\"x\":1") sends
            // {"type":"MatchFound","gameID":"g1","x":1}.
            session.Receive("{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + fields + "}");
            // One frame so the listening components handle the message before the caller checks
            // anything.
            EngineLoop.Frame();
        }

        Animator card(int entity)
        {
            // The entity must already be in AnimationMatchData, or the dictionary lookup below
            // throws; the view stays inactive until AnimateHintState has its animator.
            var view = new GameObject("card " + entity);
            view.SetActive(false);
            view.AddComponent<SubscriptionProvider>().Data = AnimationMatchData.Find().Entities.All[new EntityID(entity)].Composition;
            var animator = view.AddComponent<Animator>();
            Set(view.AddComponent<AnimateHintState>(), "animator", animator);
            view.SetActive(true);
            return animator;
        }

        [Fact]
        public void ACardIsHintedAsTheOfferMakesItAChoiceAndThenOneToTakeBack()
        {
            // Registers the game's attribute definitions before any state is parsed.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            Create<Selection>().gameObject.AddComponent<PhoenixSelectionNodeOverride>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            Create<solnerex.core.eventTriggers.clientTriggers.ClientEventResponder>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            Create<Hinter>();
            EngineLoop.Frame();
            receive("MatchFound", ",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}");
            receive("PhoenixSerializedGameState", ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1}," +
                "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                "{\"entityID\":4,\"parentID\":2},{\"entityID\":5,\"parentID\":3},{\"entityID\":6,\"parentID\":4,\"owningPlayerID\":\"1001\"}," +
                "{\"entityID\":7,\"parentID\":4,\"owningPlayerID\":\"1001\"},{\"entityID\":8,\"parentID\":5,\"owningPlayerID\":\"2002\"}],\"currentAttackMap\":{},\"currentStackVFX\":{}");
            // Cards can only be built once the serialized state has reached AnimationMatchData.
            Assert.True(EngineLoop.RunUntil(() => AnimationMatchData.Find().Initialized, 5f), "the game did not start");
            var forced = card(6);
            var weak = card(7);
            var theirs = card(8);

            // targetMap lists the selectable cards, each with its action and the offer's hint;
            // card 8 is left out.
            receive("SelectionWithTargetsAndActionsRequired", ",\"counter\":4,\"params\":{},\"stackEmpty\":true,\"targetMap\":[" +
                "{\"entityID\":6,\"actionID\":\"attack\",\"hint\":\"STRENGTH\"},{\"entityID\":7,\"actionID\":\"attack\",\"hint\":\"LOW_STRENGTH\"}]");
            Assert.True(EngineLoop.RunUntil(() => Selection.Get().CurrentChoice != null, 5f), "nothing was offered");
            // Two further frames let the Hinter and each AnimateHintState pass the offer on to the
            // animators.
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(forced.GetBool("forcedAttack"));
            Assert.False(forced.GetBool("strongHint") || forced.GetBool("unselectHint"));
            Assert.True(weak.GetBool("weakHint"));
            // Card 8 is not in the offer, so every hint flag on it must stay false.
            Assert.False(theirs.GetBool("forcedAttack") || theirs.GetBool("weakHint") || theirs.GetBool("strongHint") || theirs.GetBool("unselectHint"));

            ((IEntityListSelection)Selection.Get().CurrentChoice).Select(new EntityID(6));
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(forced.GetBool("unselectHint"));
            Assert.False(forced.GetBool("forcedAttack"));
            Assert.False(weak.GetBool("weakHint"));
        }
    }
}
