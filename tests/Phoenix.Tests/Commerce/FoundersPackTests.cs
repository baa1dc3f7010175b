/*
 * Drives the founder's pack flow against a server test fixture. It adds a custom-product
 * archetype, lists it among the gateway's products, logs in, and waits until the product provider
 * is loaded and no scene transition is running. The entry component from entry() is fired once to
 * reach the Store scene. A dialog tile is then assembled by hand from the founders product's
 * composition, with its price renderer, confirm and dismiss behaviours wired into private fields
 * through set(). Confirming the purchase leaves 100 gold in the wallet and one pack in the
 * collection, and a second fresh entry then leads to the Collection scene.
 */
using System.Linq;
using System.Text.Json.Nodes;
using phoenix;
using phoenix.commerce;
using phoenix.founderspacks;
using phoenix.store;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commerce;
using solnerex.core.ui.prompt.behaviours;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Commerce
{
    /// The founder's packs, when the store offers one (a product of type CustomProduct): the entry button takes a player
    /// who has not seen them to the store, and elsewhere once seen; the pack's confirm dialog buys it with gold.
    public class FoundersPackTests : Phoenix.Tests.Server.ServerTest
    {
        /// <summary>
        /// Archetype ID of the founder's pack. It appears in the archetype JSON given to the
        /// gateway and is used again to count the pack in the collection afterwards.
        /// </summary>
        const string Founders = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d0f";

        /// <summary>
        /// Writes a non-public instance field by reflection, so references a scene would normally
        /// hold can be wired in a test. GetField returns null for a misspelled name, so a typo
        /// surfaces here as a NullReferenceException.
        /// </summary>
        static void set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>
        /// Builds a new entry component on each call, holding both an OpenShopButton and a
        /// GotoSceneButton aimed at Collection. The test tells which of the two fired by the scene
        /// that becomes active.
        /// </summary>
        static EnterStoreOrFoundersSubsectionOnSelect entry()
        {
            var entry = Create<EnterStoreOrFoundersSubsectionOnSelect>("Founders");
            set(entry, "openShopButton", entry.gameObject.AddComponent<OpenShopButton>());
            var other = entry.gameObject.AddComponent<GotoSceneButton>();
            set(other, "scene", PhxScenes.Collection);
            set(entry, "gotoSceneButton", other);
            return entry;
        }

        [Fact]
        public void TheFoundersPackIsShownInTheStoreUntilSeenAndItsDialogBuysItWithGold()
        {
            // Registers the pack before login so the product provider can list it. The attributes
            // are raw keyed values: one carries the product type string CustomProduct, and one
            // holds a nested list whose value 150 is the price the label shows later.
            Gateway.Data["archetypes"].AsArray().Add(JsonNode.Parse("{\"archetypeID\":\"" + Founders + "\",\"attributes\":[{\"name\":183,\"value\":\"Founder's Pack\"}," +
                "{\"name\":203,\"value\":\"CustomProduct\"},{\"name\":200,\"value\":[{\"name\":1,\"value\":150}]},{\"name\":204,\"value\":true}]}"));
            // Makes the archetype an offered product; without it the Single lookup on
            // IsFoundersProduct below finds nothing and throws.
            Gateway.Data["products"].AsArray().Add(Founders);
            LogIn("alice", "wonderland");
            var products = Finder.FindOrThrow<ProductProvider>();
            // The provider must hold its products before entry() chooses where to go, and any
            // running transition must finish before entry() requests another.
            Assert.True(EngineLoop.RunUntil(() => products.Initialized && !Finder.FindOrThrow<TransitionMutex>().Transitioning, 5f));

            // First entry, before the pack has been seen: the Store scene is expected to become
            // active.
            entry().Event_EnterStoreOrSubsection();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Store", 5f));
            // Created only once Store is active, and before the final entry() call that expects
            // the pack to count as seen.
            Create<TransactionMutex>();
            Create<SetHasSeenFoundersPackStoreOnEnable>();
            // The dialog's data is the founders product's own composition, so the price renderer
            // and the confirm component read the real product. Single throws if no product, or
            // more than one, is flagged as founders.
            var tile = Create<SubscriptionProvider>("FoundersDialog");
            tile.Data = products.All.Single(p => p.IsFoundersProduct).Composition;
            tile.Data.Add(new FoundersItemData(false, null));
            var price = tile.gameObject.AddComponent<RenderFoundersPackPrice>();
            // A single gold price display in PhoenixBux; its Label is the text checked for 150.
            var gold = new RenderFoundersPackPrice.InternalProductPriceDisplay { Currency = CurrencyTypes.PhoenixBux,
                PriceDisplay = new RenderFoundersPackPrice.PriceDisplay { Root = new GameObject("gold"), Label = new GameObject("label").AddComponent<Text>() } };
            set(price, "internalProductPriceDisplays", new[] { gold });
            set(price, "externalProductPriceDisplay", new RenderFoundersPackPrice.PriceDisplay { Root = new GameObject("external") });
            // The confirm component reaches the product through provider and buys through a
            // ShopBuyButton on the same tile, and it is also handed the dismiss behaviour built
            // below.
            var confirm = tile.gameObject.AddComponent<ConfirmFoundersPurchaseOnSelect>();
            set(confirm, "provider", tile);
            set(confirm, "buyButton", tile.gameObject.AddComponent<ShopBuyButton>());
            var dismiss = tile.gameObject.AddComponent<DismissConfirmPurchaseIfAllowed>();
            set(dismiss, "dismissPrompt", tile.gameObject.AddComponent<DismissablePromptBehaviour>());
            set(confirm, "dismissIfAllowed", dismiss);
            // One frame lets the price renderer read the tile's data, so the label shows the 150
            // written into the archetype.
            EngineLoop.Frame();
            Assert.Equal("150", gold.PriceDisplay.Label.text);

            // The server's answers arrive over later frames, which is why the wallet and the
            // collection are polled rather than read at once.
            confirm.Event_ConfirmPurchase();
            var wallet = WalletProvider.Find().Get((int)CurrencyTypes.PhoenixBux);
            // After the 150 price is paid, the PhoenixBux balance is expected to settle at 100.
            Assert.True(EngineLoop.RunUntil(() => wallet.GetValue() == 100, 5f));
            // The pack must show up in the collection as exactly one copy.
            Assert.True(EngineLoop.RunUntil(() => Finder.FindOrThrow<Collection>().GetTotalCount(new ArchetypeID(Founders)) == 1, 5f));

            entry().Event_EnterStoreOrSubsection(); // seen now: the button goes to its own scene
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Collection", 5f));
        }
    }
}
