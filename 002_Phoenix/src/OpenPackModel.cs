/*
 * Tracks pack-opening state for the UI: which unopened packs are owned, which pack to open next,
 * the cards just opened, and how a wallet balance changed across an open. Start resolves four
 * services, waits until each reports Initialized, then collects qualifying pack products into
 * NonWeightedPacks. Ownership queries read counts from the collection on demand. OpenPackCommand
 * calls SetStoneCount before opening and PresentOpenedItems afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commerce;
using solnerex.core.data.providers;
using solnerex.core.ids;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;

using phoenix.commerce;
using phoenix.commerce.data;
using phoenix.commerce.commands;
using phoenix.data.sets;

using phoenix.data;

public class OpenPackModel : MonoBehaviour, IVersionedModel
{
    private const int StonesCurrencyID = 400391;

    private ProductProvider products;
    private Archetypes archetypes;
    private Collection collection;
    private SetFiltersProvider sets;
    /// <summary>
    /// Filled once by Start, so it stays empty until every provider has initialized.
    /// </summary>
    public HashSet<ProductData> NonWeightedPacks = new HashSet<ProductData>(); 

    IEnumerator Start()
    {
        Finder.FindOrThrow< ProductProvider >( out products );
        Finder.FindOrThrow< Collection >( out collection );
        Finder.FindOrThrow< Archetypes >( out archetypes );
        Finder.FindOrThrow< SetFiltersProvider >( out sets );

        // Waits one frame at a time, because the product and set lookups below need all four
        // providers loaded.
        while( !collection.Initialized || !products.Initialized || !archetypes.Initialized || !sets.Initialized )
            yield return null;

        foreach( var product in products.All )
        {
            if( !product.ProductType.HasValue )
                continue;

            if( product.ProductType.Value == phoenix.enums.ProductTypes.Packs )
            {
                Set set;
                if( sets.GetSetFromSetNumber( product.SetNumber , out set ) )
                {
                    // Only a pack whose archetype is among its own set's purchase IDs is recorded;
                    // products with no type, another type or an unknown set number are skipped.
                    if( set.PurchaseIDs.Contains( product.ArchetypeID ) )
                    {
                        NonWeightedPacks.Add(product);
                    }
                }
            }
        }
    }

    public ulong Version
    {
        get
        {
            // A change in either counter changes the sum, so listeners see both new presented
            // items and collection updates.
            return PresentedItems.Version + collection.Version;
        }
    }

    private int previousStoneCount;

    public void SetStoneCount( int count )
    {
        previousStoneCount = count;
    }

    /// <summary>
    /// Example: a snapshot of 50 and a current balance of 65 gives 15, and a spend gives a negative
    /// result.
    /// </summary>
    public int GetStoneChangeAmount()
    {
        var currency = Finder.FindOrThrow< WalletProvider >().Get( StonesCurrencyID );
        int delta = currency.GetValue() - previousStoneCount;

        return delta;
    }

    public int OwnedPackCount()
    {
        var total = this.OwnedUnopenedPacks().Sum( x => x.Value.Total );
        return total;
    }

    /// <summary>
    /// IDs from all sets are not deduplicated. The query is lazy, reads counts when enumerated, and
    /// drops IDs with a zero or missing count.
    /// </summary>
    public IEnumerable< KeyValuePair< ArchetypeID , CardCount > > OwnedUnopenedPacks()
    {
        List< ArchetypeID > purchaseIDs = new List< ArchetypeID >();
        foreach( var set in sets.All )
        {
            purchaseIDs.AddRange( set.Value.PurchaseIDs );
        }

        var all = from x in purchaseIDs
                  let count = this.collection.CardCounts.TryGetValue( x , out var result ) ? result : default( CardCount )
                  where count.Total > 0
                  select new KeyValuePair< ArchetypeID , CardCount >( x , count );

        return all;
    }

    public int GetOwnedCountForSetNumber( int setNumber )
    {
        var count = 0;

        // An unknown set number yields 0.
        if( sets.GetSetFromSetNumber( setNumber , out var set ) )
        {
            foreach( var purchaseID in set.PurchaseIDs )
            {
                if( this.collection.CardCounts.TryGetValue( purchaseID , out var count2 ) )
                {
                    count += count2.Total;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Returns null rather than an empty sequence when the set number is not found.
    /// </summary>
    private IEnumerable< KeyValuePair< ArchetypeID , CardCount > > ownedUnopenedPacksForSetNumber( int setNumber )
    {
        if( sets.GetSetFromSetNumber( setNumber , out var set ) )
        {
            var all = from x in set.PurchaseIDs
                      let count = this.collection.CardCounts.TryGetValue( x , out var result ) ? result : default( CardCount )
                      where count.Total > 0
                      select new KeyValuePair< ArchetypeID , CardCount >( x , count );

            return all;
        }

        return null;
    }

    public readonly VersionedList< DataComposition > presentedItems = new VersionedList< DataComposition >();

    public ReadOnlyVersionedList< DataComposition > PresentedItems => this.presentedItems.AsReadOnly;

    /// <summary>
    /// Clears first, so cards from an earlier opening are dropped before the new ones are added.
    /// </summary>
    public void PresentOpenedItems( IEnumerable< DataComposition > newItems )
    {
        presentedItems.Clear();
        presentedItems.AddRange( newItems );
    }

    /// <summary>
    /// Each owned copy is listed once, so a pack held three times is three times as likely; returns
    /// null when none are owned.
    /// </summary>
    public ArchetypeID GetNextPackIDToOpen( int setNumber )
    {
        ArchetypeID result = null;
        var allPacks = this.ownedUnopenedPacksForSetNumber( setNumber );
        if( allPacks.Any() )
        {
            List< ArchetypeID > allIDs = new List< ArchetypeID >();
            foreach( var v in allPacks )
            {
                for( var i = 0 ; i < v.Value.Total ; i++ )
                {
                    allIDs.Add( v.Key );
                }
            }

            System.Random rand = new System.Random();
            // Packs outside NonWeightedPacks sort first (false before true) and win whenever any
            // are owned; the random key only breaks ties. Example: A x3 and C x1, both outside it,
            // pick A 3 times in 4.
            var choice = from x in allIDs
                         orderby isNonWeightedPack(x), rand.Next()
                         select x;

            result = choice.First();
        }

        return result;
    }

    /// <summary>
    /// Linear scan comparing archetype IDs with ==, stopping at the first match.
    /// </summary>
    private bool isNonWeightedPack(ArchetypeID archID)
    {
        bool isX = false;
        foreach(ProductData p in NonWeightedPacks)
        {
            isX = p.ArchetypeID == archID;
            if(isX)
            {
                break;
            }
        }
        return isX;
    }
}
