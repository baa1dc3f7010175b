/*
 * Wraps a product's read-only attributes (type, name, prices, store offer IDs, sort order, colors,
 * tags and purchase rules) behind typed properties, with defaults for missing values. The
 * constructor resolves every attribute once, and most getters then read the attribute's current
 * Value on each call. The Steam price map and the purchase limit are fixed at construction, and
 * the PhoenixBux price is fixed once found. Version sums the base version with the name,
 * RealCurrency, Price and color attribute versions; Owned instead calls markDirty when it changes.
 */
using System;
using System.Runtime.CompilerServices;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.util;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.localization;
using phoenix.commerce;

using System.Linq;
using System.Collections.Generic;
using phoenix.cards;
using solnerex.core;

public class ProductData : VersionedDataComponent
{
    private readonly ArchetypeID archetypeID;
    private readonly ReadOnlyAttribute<ProductTypes?> productType;
    private readonly ReadOnlyAttribute<LocalizableText> nameData;
    private readonly ReadOnlyAttribute<string> iapOfferID;
    private readonly ReadOnlyAttribute<string> iabOfferID;
    private readonly ReadOnlyAttribute<int?> steamItemID;
    private readonly ReadOnlyAttribute<int?> ProductSortOrder;
    private readonly ReadOnlyAttribute<Colors[]> colors;
    private readonly ReadOnlyAttribute<bool?> canSpamPurchase;
    private readonly ReadOnlyAttribute<int?> setNumber;
    private readonly ReadOnlyAttribute<bool?> purchaseable;
    private readonly ReadOnlyAttribute<string[]> productTags;
    /// <summary>
    /// Filled once in the constructor; an absent SteamPrice attribute leaves it empty rather than
    /// null.
    /// </summary>
    private readonly Dictionary<string, int> steamPrices;
    private int phoenixBuxPrice = -1;
    public readonly ReadOnlyAttribute<IAttribute<int?>[]> Price;
    public readonly ReadOnlyAttribute<int?> RealCurrency;

    private bool owned = false;
    public bool Owned
    {
        get { return owned; }
        set
        {
            // Setting the same value again does nothing, so markDirty runs only on a real change.
            if (owned != value)
            {
                owned = value;
                markDirty();
            }
        }
    }
    public ArchetypeID ArchetypeID { get { return archetypeID; } }

    public ProductTypes? ProductType
    {
        get { return productType.Value; }
    }
    public LocalizableText Name
    {
        get { return nameData.Value; }
    }
    public IList<Colors> ColorList
    {
        get { return colors.Value; }
    }

    public string IABOfferID
    {
        // Returns null if the attribute object itself was not resolved.
        get { return iabOfferID == null ? null : iabOfferID.Value; }
    }

    public string IAPOfferID
    {
        get { return iapOfferID == null ? null : iapOfferID.Value; }
    }

    public int SteamItemID
    {
        get { return steamItemID.Value ?? -1; }
    }

    public int StandardProductSortOrder
    {
        get
        {
            if(ProductSortOrder.Value.HasValue)
            {
                return ProductSortOrder.Value.Value;
            }

            return -1;
        }
    }

    public int ExternalProductSortOrder
    {

        get
        {
            // RealCurrency takes priority over ProductSortOrder. With RealCurrency 499 and sort
            // order 2 the result is 499; with only sort order 2 it is 2; with neither, it is -1.
            if (RealCurrency.Value.HasValue)
            {
                return RealCurrency.Value.Value;
            }
            else if (ProductSortOrder.Value.HasValue)
            {
                return ProductSortOrder.Value.Value;
            }

            return -1;

        }
    }

    public IDictionary<string, int> SteamPrices
    {
        get { return steamPrices; }
    }

    public int PhoenixBuxPrice
    {
        get
        {
            // The lookup runs until an entry is found and cached; with an empty Price array the
            // result stays -1. First throws InvalidOperationException when Price has entries but
            // none named PhoenixBux, and .Value.Value throws when that entry has no value.
            if (phoenixBuxPrice == -1 && Price.Value.Length > 0)//-1 is a flag for 'not yet found'
            {
                phoenixBuxPrice = Price.Value.First(p => p.Name == PhoenixAttributes.PhoenixBux.Key).Value.Value;
            }
            return phoenixBuxPrice;
        }
    }

    public int RealCurrencyPrice
    {
        get
        {
            // Not cached: scans Price on every call and throws the same way as PhoenixBuxPrice
            // when no RealCurrency entry with a value exists.
            return Price.Value.First(p => p.Name == PhoenixAttributes.RealCurrency.Key).Value.Value;
        }
    }

    public bool HasPrice
    {
        // True if at least one price entry carries a value; a null attribute or a null array gives
        // false.
        get { return  Price != null && Price.Value != null && Price.Value.Any(x => x.Value.HasValue); }
    }

    /// <summary>
    /// Read once at construction; 0 when the attribute has no value.
    /// </summary>
    private int maximumNumberOfPurchases = 0;
    public int MaximumNumberOfPurchases
    {
        get { return maximumNumberOfPurchases; }
    }

    public int Amount(CurrencyTypes currency)
    {
        // Both start at -1, and -1 is the amount returned when no price entry matches the key.
        int priceValueKey = -1;
        int amount = -1;
        // Each supported currency maps to its attribute key; any other value throws
        // NotSupportedException before Price is read.
        switch (currency)
        {
            case CurrencyTypes.PhoenixBux:
                priceValueKey = PhoenixAttributes.PhoenixBux.Key;
                break;
            case CurrencyTypes.RealCurrency:
                priceValueKey = PhoenixAttributes.RealCurrency.Key;
                break;
            case CurrencyTypes.PhoenixStones:
                priceValueKey = PhoenixAttributes.PhoenixStones.Key;
                break;
            case CurrencyTypes.PhoenixDraftTicket:
                priceValueKey = PhoenixAttributes.PhoenixDraftTicket.Key;
                break;
            case CurrencyTypes.PhoenixForgeTicket:
                priceValueKey = PhoenixAttributes.PhoenixForgeTicket.Key;
                break;
            default:
                string msg = string.Format("No price found for {0}.", currency);
                throw new NotSupportedException(msg);
        }

        if (Price != null && Price.Value != null)
        {
            // Takes the first entry whose Name equals the key; a matching entry with no value
            // throws on .Value.Value rather than returning -1.
            foreach (var p in Price.Value)
            {
                if (p.Name == priceValueKey)
                {
                    amount = p.Value.Value;
                    break;
                }
            }
        }
        return amount;
    }

    public bool CanSpamPurchase
    {
        get { return canSpamPurchase.Value ?? false; }
    }

    public int SetNumber
    {
        get { return setNumber.Value ?? -1; }
    }

    public bool IsFoundersProduct
    {
        get
        {
            // Founders products are identified solely by ProductType CustomProduct; a missing type
            // gives false.
            return productType != null &&
                    productType.Value.HasValue &&
                    productType.Value.Value == ProductTypes.CustomProduct;
        }
    }

    /// <summary> Whether a user can purchase this product. </summary>
    public bool Purchaseable { get { return purchaseable.Value ?? false; } }

    /// <summary> Collection of tags for a product. </summary>
    public string[] ProductTags { get { return productTags.Value ?? new string[0]; } }

    public ProductData(ReadOnlyAttributes attributes, ArchetypeID id)
    {
        archetypeID = id;
        productType = attributes.GetAttribute<ProductTypes?>(PhoenixAttributes.ProductType);
        nameData = attributes.GetAttribute<LocalizableText>(PhoenixAttributes.Name);
        Price = attributes.GetAttribute<IAttribute<int?>[]>(PhoenixAttributes.Price);
        RealCurrency = attributes.GetAttribute<int?>(PhoenixAttributes.RealCurrency);
        iapOfferID = attributes.GetAttribute<string>(PhoenixAttributes.IAPOfferID);
        iabOfferID = attributes.GetAttribute<string>(PhoenixAttributes.IABOfferID);
        steamItemID = attributes.GetAttribute<int?>(PhoenixAttributes.SteamItemID);
        colors = attributes.GetAttribute<Colors[]>(PhoenixAttributes.ColorList);
        // SteamPrice is read untyped by key and cast to Dictionary<string,int>; a non-null value
        // of another type throws InvalidCastException here.
        ReadOnlyAttribute steamPrice = attributes.GetAttribute(PhoenixAttributes.SteamPrice.Key);
        steamPrices = steamPrice.Value == null ? new Dictionary<string, int>() : (Dictionary<string, int>)steamPrice.Value;
        ProductSortOrder = attributes.GetAttribute<int?>(PhoenixAttributes.ProductSortOrder);
        // Unlike the other attributes, this keeps only the current value, so later attribute
        // changes do not update MaximumNumberOfPurchases.
        maximumNumberOfPurchases = attributes.GetAttribute<int?>(PhoenixAttributes.MaximumNumberOfPurchases).Value ?? 0;
        canSpamPurchase = attributes.GetAttribute<bool?>(PhoenixAttributes.CanSpamPurchase);
        setNumber = attributes.GetAttribute<int?>(PhoenixAttributes.SetNumber);
        purchaseable = attributes.GetAttribute<bool?>(PhoenixAttributes.Purchaseable);
        productTags = attributes.GetAttribute<string[]>(PhoenixAttributes.ProductTags);
    }
    public override ulong Version
    {
        // Only these four attributes plus the base contribute, so changes to offer IDs, sort
        // order, tags or purchase flags do not change the version.
        get { return base.Version + nameData.Version + RealCurrency.Version + Price.Version + colors.Version; }
    }
}
