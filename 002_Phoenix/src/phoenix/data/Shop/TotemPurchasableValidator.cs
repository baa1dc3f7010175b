/*
 * Treats a product as purchasable once the intro campaigns are complete, and before that only when
 * every price entry is in the real currency. An empty price list also passes, since All returns
 * true on empty input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using solnerex.core.ui;
using phoenix.advancedCampaign;
using phoenix.attributes;

namespace phoenix.data.Shop
{
    public class TotemPurchasableValidator : Subscriber<ProductData>, ISelectableValidator
    {
        private AdvancedCampaignProvider campaignProvider;

        protected override void start()
        {
            base.start();
            Finder.FindOrThrow(out campaignProvider);
        }

        public bool Validate()
        {
            return campaignProvider.IntroCampaignsComplete || model.Price.Value.All(price => price.Name == PhoenixAttributes.RealCurrency.Key);
        }
    }
}
