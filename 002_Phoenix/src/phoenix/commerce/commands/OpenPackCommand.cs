/*
 * Opens one owned pack through a server transaction and hands the resulting cards to OpenPackModel
 * for display. OpenPackCommand snapshots a wallet balance, runs an OpenProductCommand inside its
 * own coroutine, clones each returned archetype with a RevealedComponent and sorts the cards
 * before presenting them. OpenProductCommand and PurchaseProductsCommand each write one request
 * message and report the failure message's Error text; PurchaseProducts is the JSON body of the
 * purchase request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.commerce.messages.outgoing;
using solnerex.core.data.composition;
using solnerex.core.data.JSON;
using solnerex.core.ids;
using solnerex.core.util;

using phoenix.commerce;
using phoenix.commerce.data;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;

namespace phoenix.commerce.commands
{
    public class OpenPackCommand : Command
    {
        private const int StonesCurrencyID = 400391;

        private readonly ArchetypeID packID;
        /// <summary>
        /// A shorter result is only logged; the received cards are still presented.
        /// </summary>
        private const int ExpectedCardCount = 12;
        private bool startRevealed = false;
        public OpenPackCommand( ArchetypeID packID )
        {
            this.packID = packID;
        }

        protected override IEnumerator execute()
        {
            // Refuses to start while any running open request already includes this pack ID.
            if( CommandRegistry.GetRunningCommands()
                .Any( x => x != this && x is OpenProductCommand && ( (OpenProductCommand) x ).HasArchetypeID( this.packID ) ) )
            {
                throw new InvalidOperationException( string.Format( "Attempting to open pack {0} while already opening one!" , this.packID ) );
            }

            var stones = Finder.FindOrThrow< WalletProvider >().Get( StonesCurrencyID );
            var openPack = Finder.FindOrThrow< OpenPackModel >();
            // Taken before the request so OpenPackModel.GetStoneChangeAmount can report the change
            // afterwards.
            openPack.SetStoneCount( stones.GetValue() );
            var open = new OpenProductCommand( this.packID );

            // Steps the inner request by hand, passing on each value it yields, so this command
            // goes on only after a response or error.
            while( open.MoveNext() )
                yield return open.Current;

            if( open.Error != null )
            {
                Debug.LogError( open.Error );
            }
            else
            {
                var archetypeCount = open.NewArchetypes.Count();
                if( archetypeCount < ExpectedCardCount )
                {
                    Debug.LogErrorFormat( "Opened a pack with {0} archetypes in it; expected {1}. Archetypes received: [{2}]" , archetypeCount , ExpectedCardCount , open.NewArchetypes.JoinString( ", " ) );
                }
                var archetypes = Finder.FindOrThrow< Archetypes >();
                var items = new List< DataComposition >();
                foreach( var item in open.NewArchetypes )
                {
                    // Unknown IDs are logged and skipped, so fewer cards than received can be
                    // presented.
                    if( !archetypes.All.TryGetValue( item , out var archetype ) )
                    {
                        Debug.LogErrorFormat( "Opened a pack with archetype {0}, which is not a valid archetype." , item );
                        continue;
                    }

                    // The cast requires every listed archetype to be a PhoenixCardArchetype.
                    var phoenixArchetype = ( (PhoenixCardArchetype) archetype ).FullClone();
                    var cardData = phoenixArchetype.GetOne< CardTypeData >();
                    // Common and Uncommon cards start face up; every other rarity must be
                    // revealed.
                    this.startRevealed = cardData.Rarity == Rarities.Common || cardData.Rarity == Rarities.Uncommon;

                    phoenixArchetype.Add( new RevealedComponent( this.startRevealed ) );

                    items.Add( phoenixArchetype );
                }

                var rand = new System.Random();
                // Sorts by rarity enum value descending, treating a missing rarity as Common, in
                // random order among equal rarities.
                items = items.OrderByDescending( rarity => rarity.GetOne< CardTypeData >().Rarity ?? Rarities.Common ).ThenBy( x => rand.Next() ).ToList();
                openPack.PresentOpenedItems( items );
            }
        }
    }

    internal class OpenProductCommand : TransactionRequest< ProductsOpened , ProductsOpenedFailure >
    {
        private readonly List< ArchetypeID > archetypeIDs;

        public OpenProductCommand( ArchetypeID archetypeID )
        {
            // Sends one pack ID per request; HasArchetypeID lets OpenPackCommand detect a
            // duplicate open.
            this.archetypeIDs = new List< ArchetypeID >() { archetypeID };
        }

        public bool HasArchetypeID( ArchetypeID archetypeID )
        {
            return this.archetypeIDs.Contains( archetypeID );
        }

        /// <summary>
        /// Reads the response lazily, so it is meaningful only after the request has completed
        /// without error.
        /// </summary>
        public IEnumerable< ArchetypeID > NewArchetypes => Response.Items.Select( x => x.ArchetypeID );

        protected override TransactionType transactionType
        {
            get
            {
                return TransactionType.PurchaseProduct;
            }
        }

        protected override void sendRequest()
        {
            this.Session.Write( new OpenProductsByArchetypeID( archetypeIDs ) );
        }

        protected override string getErrorMessage( ProductsOpenedFailure msg )
        {
            return msg.Error;
        }
    }

    /// <summary>
    /// Serialized under the given JSON names; this constructor always sends selections as an empty
    /// list.
    /// </summary>
    [SolnerexJsonMessage( false )]
    public class PurchaseProducts
    {
        [JsonFx.Json.JsonName( "products" )] public List< ArchetypeID > products;
        [JsonFx.Json.JsonName( "purchaseType" )] public string PurchaseType;
        [JsonFx.Json.JsonName( "selections" )] public List< string > selections;

        public PurchaseProducts( string purchaseType , List< ArchetypeID > archetypeIDs )
        {
            this.PurchaseType = purchaseType;
            this.products = archetypeIDs;
            this.selections = new List< string >();
        }
    }

    internal class PurchaseProductsCommand : TransactionRequest< ProductsPurchased , ProductPurchaseFailure >
    {
        private readonly List< ArchetypeID > archetypeIDs = new List< ArchetypeID >();
        private readonly string purchaseType;

        public PurchaseProductsCommand( ArchetypeID archetypeID , string purchaseType )
        {
            this.archetypeIDs.Add( archetypeID );
            this.purchaseType = purchaseType;
        }

        /// <summary>
        /// Both constructors fill one ID list that is sent in a single purchase message.
        /// </summary>
        public PurchaseProductsCommand( IEnumerable< ArchetypeID > archetypes , string purchaseType )
        {
            this.archetypeIDs.AddRange( archetypes );
            this.purchaseType = purchaseType;
        }

        protected override void sendRequest()
        {
            // The message holds the command's own ID list, not a copy.
            var purchase = new PurchaseProducts( this.purchaseType , this.archetypeIDs );

            this.Session.Session.Write( purchase );
        }

        protected override string getErrorMessage( ProductPurchaseFailure msg )
        {
            return msg.Error;
        }

        protected override TransactionType transactionType
        {
            get
            {
                return TransactionType.PurchaseProduct;
            }
        }
    }
}
