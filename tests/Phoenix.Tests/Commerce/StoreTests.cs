/*
 * Tests two store entry points. The first keeps the transition mutex and scene change endorser
 * across scene loads and hooks sceneLoaded to build a tab handler with two named buttons when
 * Store loads. It then checks that OpenShopButton, set to the gems tab, loads Store and clicks
 * only that tab. The second registers a gem product with an in-app offer ID and loads product
 * lists from the session and a test external provider. It checks that buying the product opens the
 * failure dialog with a localized error key and sends nothing to the server.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.commerce.external;
using phoenix.commerce.external.googleStore;
using phoenix.data;
using phoenix.enums;
using phoenix.data.Shop;
using phoenix.data.UI;
using phoenix.store;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Commerce
{
    /// The store as its buttons reach it: opening it at a tab, and buying gems with real money on a device without billing.
    public class StoreTests : TestEngine
    {
        [Fact]
        public void TheShopButtonOpensTheStoreAtItsTab()
        {
            // DontDestroyOnLoad keeps these objects from being unloaded with the starting scene
            // when Store loads.
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            Object.DontDestroyOnLoad(Create<phoenix.scenes.SceneChangeEndorser>().gameObject);
            var clicked = new List<string>();
            // Runs on every scene load but acts only for Store, where it adds the tab handler with
            // two child buttons that each record their own name when clicked.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> storeScene = (scene, mode) =>
            {
                if (scene.name != "Store") return;
                var tabs = Create<OpenStoreSubsectionHandler>();
                foreach (var name in new[] { "BuyPacksButton", "BuyGemsButton" })
                {
                    var tab = new GameObject(name).AddComponent<Button>();
                    tab.transform.SetParent(tabs.transform);
                    tab.onClick.AddListener(() => clicked.Add(name));
                }
            };
            // Subscribed before the button fires, and removed in finally so the handler cannot act
            // on scene loads in other tests.
            SceneManager.sceneLoaded += storeScene;
            try
            {
                var button = Create<OpenShopButton>();
                // returnState names the tab to open; BuyGemsButton matches the GameObject name of
                // one of the child tabs.
                typeof(OpenShopButton).GetField("returnState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(button, GoToStore.ShopState.BuyGemsButton);
                button.OpenShopAtSubsection();

                // Waits until any tab has been clicked, then checks the scene and that the gems
                // tab was the only one.
                Assert.True(EngineLoop.RunUntil(() => clicked.Count > 0, 5f));
                Assert.Equal("Store", SceneManager.GetActiveScene().name);
                Assert.Equal(new[] { "BuyGemsButton" }, clicked);
            }
            finally
            {
                SceneManager.sceneLoaded -= storeScene;
            }
        }

        [Fact]
        public void BuyingGemsWithoutBillingFailsUnpaidAndTellsThePlayerWhy()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var wargSession = new AsyncWargSession();
            Create<SessionProvider>().Initialize(wargSession);
            // The gem product's attributes give it the product type Packs and the in-app offer ID
            // gems_100.
            var gems = new ArchetypeID("6a1d0c3e-2a41-4c5e-9d0e-1f6a8c3b7d01");
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<ProductTypes?>(PhoenixAttributes.ProductType.Key, ProductTypes.Packs, ProductTypes.Packs, null),
                new ReadOnlyAttribute<string>(PhoenixAttributes.IABOfferID.Key, "gems_100", "gems_100", null),
            });
            var archetypes = Create<Archetypes>();
            archetypes.Set(new[] { PhoenixArchetypes.CreateArchetype(gems, attributes) });
            var products = Create<ProductProvider>();
            var external = products.gameObject.AddComponent<TestExternalProductProvider>();
            // One frame lets this provider and the product components start before the requests
            // are made.
            new GameObject("AppPersistenceObject").AddComponent<GoogleIABProvider>();
            EngineLoop.Frame();
            external.Request();
            // The products request must produce one outgoing message, which is answered with the
            // gem product as the only available product.
            products.Request();
            string json;
            Assert.True(wargSession.TryTakeOutgoing(out json));
            wargSession.Receive("{\"type\":\"AvailableProducts\",\"products\":[\"" + gems + "\"]}");
            Assert.True(EngineLoop.RunUntil(() => external.Initialized, 1f));

            // The dialog contents start inactive, so their activation is the sign that the failure
            // was shown.
            var dialog = Create<PurchaseFailedDialog>();
            var contents = new GameObject("contents");
            contents.SetActive(false);
            var text = new GameObject("error").AddComponent<Text>().gameObject.AddComponent<TextLocalizer>();
            typeof(PurchaseFailedDialog).GetField("dialogContents", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, contents);
            typeof(PurchaseFailedDialog).GetField("errorText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, text);
            var tile = Create<SubscriptionProvider>();
            tile.Data = archetypes.All[gems];
            // The renderer's tile holds the gem archetype itself, which is the product Buy works
            // on.
            var renderer = tile.gameObject.AddComponent<ExternalProductRenderer>();
            EngineLoop.Frame();

            // Buy is expected to fail before reaching the server: the dialog shows the error key
            // and no purchase message is sent.
            renderer.Buy();
            Assert.True(EngineLoop.RunUntil(() => contents.activeSelf, 5f));
            Assert.Equal("shop.errormessages.165081", text.localeKey);
            // Nothing has been sent since the products request was taken above.
            Assert.False(wargSession.TryTakeOutgoing(out json));
        }
    }
}
