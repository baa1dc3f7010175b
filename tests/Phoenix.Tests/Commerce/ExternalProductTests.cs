/*
 * Sets up a session, archetypes for two pack products (Gems with a Google Play offer ID, Booster
 * with none) and a ProductProvider, then exercises the external product providers. Product loading
 * is simulated: Request must send GetAvailableProducts, and an injected AvailableProducts reply
 * initializes the provider. Here Google Play reports billing as not enabled, so it stays
 * uninitialized and sends nothing. The test provider prices only products with an offer ID, and
 * only once the products have loaded. A purchase is verified by a command sent as
 * PurchaseGoogleProducts with the offer's price and country. The server's reply then completes the
 * command or fails it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.commerce.external;
using phoenix.commerce.external.googleStore;
using phoenix.commerce.googleStore;
using phoenix.data;
using phoenix.enums;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Commerce
{
    /// The store's products as GameInit joins them: ProductProvider from the session, and the external (real money)
    /// provider addProductsForPlatform picks: Google Play (unpaid on this device) or the test products.
    public class ExternalProductTests : TestEngine
    {
        /// <summary>
        /// Gems carries an offer ID and Booster does not, so only Gems can get external product
        /// data.
        /// </summary>
        static readonly ArchetypeID Gems = new ArchetypeID("6a1d0c3e-2a41-4c5e-9d0e-1f6a8c3b7d01");
        static readonly ArchetypeID Booster = new ArchetypeID("6a1d0c3e-2a41-4c5e-9d0e-1f6a8c3b7d02");
        /// <summary>
        /// Holds outgoing messages for TryTakeOutgoing and lets the tests inject server replies
        /// with Receive.
        /// </summary>
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly SessionProvider session;
        readonly Archetypes archetypes;
        readonly ProductProvider products;

        public ExternalProductTests()
        {
            // xUnit builds a new instance for each test, so every test starts from these freshly
            // created objects.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            session = Create<SessionProvider>();
            session.Initialize(wargSession);
            archetypes = Create<Archetypes>();
            // Archetypes are set directly, so no archetype request goes to the server.
            archetypes.Set(new[] { product(Gems, "gems_100"), product(Booster, null) });
            products = Create<ProductProvider>();
            EngineLoop.Frame();
        }

        /// <summary>
        /// Builds a Packs archetype whose IAB offer ID is googleSku; null gives a product with no
        /// store offer.
        /// </summary>
        static ArchetypeComponent product(ArchetypeID id, string googleSku)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<ProductTypes?>(PhoenixAttributes.ProductType.Key, ProductTypes.Packs, ProductTypes.Packs, null),
                new ReadOnlyAttribute<string>(PhoenixAttributes.IABOfferID.Key, googleSku, googleSku, null),
            });
            return PhoenixArchetypes.CreateArchetype(id, attributes);
        }

        void loadProducts()
        {
            products.Request();
            string json;
            // Takes one outgoing message, which must be the product request.
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("GetAvailableProducts", (string)JObject.Parse(json)["type"]);
            // The reply lists both product IDs in their string form.
            wargSession.Receive("{\"type\":\"AvailableProducts\",\"products\":[\"" + Gems + "\",\"" + Booster + "\"]}");
            Assert.True(EngineLoop.RunUntil(() => products.Initialized, 1f));
        }

        /// As GameInit.addProductsForPlatform: the billing provider kept with the app, Google Play's products, and the
        /// test products when real ones are not forced and no provider stands yet.
        static GameObject addProductsForPlatform(GameObject productObject, bool forceRealExternalProducts)
        {
            // The billing provider sits on its own object, apart from the products' object.
            new GameObject("AppPersistenceObject").AddComponent<GoogleIABProvider>();
            productObject.AddComponent<GooglePlayProductProvider>();
            // Test products are added only when real ones are not forced and no
            // IExternalProductProvider is present; the Google Play provider added just above is
            // one, so this check finds it.
            if (!forceRealExternalProducts && productObject.GetComponent(typeof(IExternalProductProvider)) == null)
            {
                productObject.AddComponent<TestExternalProductProvider>();
            }
            return productObject;
        }

        [Fact]
        public void OnThisDeviceGooglePlayIsUnpaidSoItOffersNothingAndVerifiesNothing()
        {
            loadProducts();
            // Real products are forced, so the Google Play provider is the only external one.
            var google = addProductsForPlatform(products.gameObject, true).GetComponent<GooglePlayProductProvider>();
            Assert.Same(google, products.GetComponent(typeof(IExternalProductProvider)));

            google.Request();
            EngineLoop.Frame();

            // This device reports billing as NotEnabled, which keeps the provider from
            // initializing.
            Assert.Equal(GoogleIABEnums.BillingSupported.NotEnabled, GoogleIABProvider.Find().IsBillingSupported);
            Assert.False(google.Initialized);
            Assert.Empty(google.ExternalProducts);
            // No ExternalProductData is attached to Gems, and no message goes out.
            Assert.Null(archetypes.All[Gems].TryGetOne<ExternalProductData>());
            string json;
            Assert.False(wargSession.TryTakeOutgoing(out json));
        }

        [Fact]
        public void TestProductsPriceEveryProductWithAStoreOfferOnceTheProductsHaveLoaded()
        {
            var test = products.gameObject.AddComponent<TestExternalProductProvider>();
            test.Request();
            EngineLoop.Frame();
            // Requested before the products have loaded, the test provider waits and stays
            // uninitialized.
            Assert.False(test.Initialized);

            loadProducts();
            Assert.True(EngineLoop.RunUntil(() => test.Initialized, 1f));

            // Only Gems has an offer ID, so there is exactly one external product, and it is the
            // same object attached to Gems' archetype.
            var offered = Assert.Single(test.ExternalProducts);
            Assert.Same(offered, archetypes.All[Gems].GetOne<ExternalProductData>());
            Assert.Equal("9999.99", offered.Price);
            Assert.Equal("US", offered.CountryCode);
            Assert.Null(archetypes.All[Booster].TryGetOne<ExternalProductData>());
        }

        VerifyGoogleStorePurchase verify(string sku)
        {
            var purchaseData = "{\"orderId\":\"GPA.1234\",\"productId\":\"" + sku + "\",\"developerPayload\":\"alice\",\"purchaseTime\":1500000000000}";
            var signature = Convert.ToBase64String(new byte[256]);
            // The command carries the product ID, the purchase data JSON with its order ID, and
            // the signature.
            var command = new VerifyGoogleStorePurchase(sku, purchaseData, signature);
            CommandUtil.Execute(command);
            return command;
        }

        [Fact]
        public void AGooglePurchaseIsVerifiedByTheServerWithThePriceOfItsProduct()
        {
            var test = products.gameObject.AddComponent<TestExternalProductProvider>();
            test.Request();
            loadProducts();
            EngineLoop.Frame();

            var command = verify("xxxxxx");
            // One frame lets the command send its request.
            EngineLoop.Frame();
            string json;
            Assert.True(wargSession.TryTakeOutgoing(out json));
            var sent = JObject.Parse(json);
            Assert.Equal("PurchaseGoogleProducts", (string)sent["type"]);
            // The order ID is read out of the purchase data, while price and country come from the
            // priced test product.
            Assert.Equal("GPA.1234", (string)sent["orderId"]);
            Assert.Equal("9999.99", (string)sent["price"]);
            Assert.Equal("US", (string)sent["countryCode"]);
            Assert.Contains("\"developerPayload\":\"alice\"", (string)sent["purchaseData"]);

            // A GoogleProductsPurchased reply completes the command with no error.
            wargSession.Receive("{\"type\":\"GoogleProductsPurchased\"}");
            Assert.True(EngineLoop.RunUntil(() => command.Completed, 1f));
            Assert.Equal(ErrorInfo.NONE, ((IFailable)command).Status());
        }

        [Fact]
        public void AnInvalidReceiptFailsTheVerification()
        {
            var test = products.gameObject.AddComponent<TestExternalProductProvider>();
            test.Request();
            loadProducts();
            EngineLoop.Frame();

            var command = verify("xxxxxx");
            EngineLoop.Frame();
            // A GoogleReceiptInvalid reply completes the command as failed, with an exception
            // whose message is "Invalid".
            wargSession.Receive("{\"type\":\"GoogleReceiptInvalid\"}");
            Assert.True(EngineLoop.RunUntil(() => command.Completed, 1f));
            Assert.Equal("Invalid", ((IFailable)command).Status().Exception.Message);
        }
    }
}
