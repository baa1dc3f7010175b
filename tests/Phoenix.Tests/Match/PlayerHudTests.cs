/*
 * Checks that the HUD mana label follows the player entity's Mana and MaxMana attributes. A HUD
 * object is marked as Player1 and given a child text area with the mana label component. The game
 * is initialized directly from a deserialized state, without a server message. Then one attribute
 * is changed on the animation entity.
 */
using phoenix.attributes;
using phoenix.data;
using phoenix.match.data;
using phoenix.match.messages;
using phoenix.utils;
using Phoenix.Tests.UI;
using solnerex.core.attributes;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// The player's HUD: the scene's object for player 1 shows the player's entity, whose mana its label shows as it changes.
    public class PlayerHudTests : UiTest
    {
        [Fact]
        public void ThePlayersManaShowsOnTheHudAsTheServerChangesIt()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(new AsyncWargSession());
            Create<EntitiesProvider>();
            Create<CurrentMatch>();
            var hud = new GameObject("player 1 hud");
            hud.AddComponent<EntityObject>().entityName = EntityNames.Player1;
            var label = new GameObject("mana");
            label.transform.SetParent(hud.transform);
            var text = label.AddComponent<FreeTypePluginTextArea>();
            label.AddComponent<PlayerHUDManaCountLabel>();

            // Account 1001 is listed first and owns entity 2, which carries Mana 2 and MaxMana 5.
            // Those are the values behind the expected "2/5".
            CurrentMatch.Find().GameInitialized(JsonFx.Json.JsonReader.Deserialize<PhoenixSerializedGameState>("{\"gameID\":\"g1\"," +
                "\"playerAccounts\":[\"1001\",\"2002\"],\"entities\":[{\"entityID\":1},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\",\"attributes\":[{\"name\":" + PhoenixAttributes.Mana.Key + ",\"value\":2}," +
                "{\"name\":" + PhoenixAttributes.MaxMana.Key + ",\"value\":5}]}]}"));
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal("2/5", text.Text);

            // Only Mana changes, to 4, on the animation entity; MaxMana stays at 5, which gives
            // "4/5".
            CurrentMatch.Find().AnimationEntities.All[new EntityID(2)].ModifyAttribute(new ReadOnlyAttribute<int?>(PhoenixAttributes.Mana.Key, 4, 4, null));
            EngineLoop.Frame();
            Assert.Equal("4/5", text.Text);
        }
    }
}
