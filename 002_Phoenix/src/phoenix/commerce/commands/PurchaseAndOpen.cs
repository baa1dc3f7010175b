/*
 * Transaction request that buys a product by archetype ID and opens it, sending a
 * PurchaseAndOpenProducts message with the given purchase type. Replies are ProductsOpened or
 * ProductPurchaseFailure, and the failure's Error text becomes the error message.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.commerce.messages.outgoing;
using solnerex.core.session;
using UnityEngine;

namespace phoenix.commerce.commands {
    class PurchaseAndOpen : TransactionRequest<ProductsOpened, ProductPurchaseFailure> {
        private readonly string purchaseType;
        /// <summary>
        /// Holds only the one ID given to the constructor, sent as a list.
        /// </summary>
        private readonly List<ArchetypeID> archetypeIds = new List<ArchetypeID>();

        public PurchaseAndOpen(ArchetypeID archetypeId, string purchaseType) {
            archetypeIds.Add(archetypeId);
            this.purchaseType = purchaseType;
        }

        protected override TransactionType transactionType { get { return TransactionType.PurchaseProduct; } }

        protected override void sendRequest() {
            var msg = new PurchaseAndOpenProducts(purchaseType, archetypeIds, null);
            Session.Session.Write(msg);
        }

        protected override string getErrorMessage(ProductPurchaseFailure msg) { return msg.Error; }
    }
}
