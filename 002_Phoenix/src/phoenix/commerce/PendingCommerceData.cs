/*
 * Tracks an uncommitted change to how many copies of one card archetype the player will buy or
 * sell, as a signed count: positive for pending buys and negative for pending sells. Buy and Sell
 * move that count by one within limits. Each move pushes a predicted balance change onto the forge
 * ticket wallet as a client offset and marks the component dirty. Commit sends one purchase or
 * sell command for the whole count and resets it. ClearPending drops the count and zeroes the
 * offset instead.
 */
using phoenix.commerce.commands;
using System;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using phoenix;
using solnerex.core.commerce;
using phoenix.commerce;
using UnityEngine;
using solnerex.core.commands;

namespace phoenix.commerce {
    public sealed class PendingCommerceData : VersionedDataComponent {
        /// <summary>
        /// The pricing and wallet providers are looked up once here and are then used by every
        /// price, affordability and offset call below.
        /// </summary>
        public PendingCommerceData(ArchetypeID archetypeID, SingleCommerceData commerceData) {
            ArchetypeID = archetypeID;
            CommerceData = commerceData;
            Finder.TryFind(out singles);
            Finder.TryFind(out walletProvider);
        }

        public readonly ArchetypeID ArchetypeID;
        public readonly SingleCommerceData CommerceData;

        private readonly SinglesPricingProvider singles;
        private readonly WalletProvider walletProvider;

        private int pendingDelta;

        public int PendingDelta {
            get { return pendingDelta; }
        }

        public bool IsPurchasableType {
            get { return CommerceData.IsPurchasableType; }
        }

        public int Recommendation() {
            return CommerceData.Recommendation();
        }

        public bool CanAfford() {
            var tokenWallet = walletProvider.Get((int) CurrencyTypes.PhoenixForgeTicket);
            int costInTokens = BuyPrice();

            return tokenWallet.GetValue() >= costInTokens;
        }

        public bool CanBuy() {
            // Because && binds tighter than ||, a pending sell always allows a buy, which undoes
            // that sell. Otherwise a buy needs CommerceData's own check, enough tickets for one
            // copy, and room below the recommendation: with a recommendation of 3 and a delta of
            // 3, the room is 0 and the buy is blocked.
            return pendingDelta < 0 || CommerceData.CanBuy() && CanAfford() && (CommerceData.Recommendation() - pendingDelta) > 0;
        }

        public bool CanSell() {
            // Without the sellable attribute, only pending buys count toward the threshold.
            int ownedAndPending = pendingDelta;
            if (CommerceData.SellableAttributeValue) {
                ownedAndPending = CommerceData.GetOwned() + pendingDelta;
            }
            return ownedAndPending > CommerceData.SellbackThreshold
                && CommerceData.IsPurchaseableAsPremium; // we are only purchasable as premium
        }

        public int BuyPrice() {
            return singles.GetBuyPrice(ArchetypeID);
        }

        public int SellPrice(bool forUndo) {
            int pendingSells;
            // When pricing the undo of a sell, one fewer pending sell is counted: a delta of -3
            // prices at 2 and a delta of -1 at 0. Otherwise a delta of -3 prices at 3, and a delta
            // of zero or more prices at 0.
            if (forUndo && pendingDelta < 0) {
                pendingSells = Math.Max(-pendingDelta - 1, 0);
            } else if (pendingDelta < 0) {
                pendingSells = (-pendingDelta);
            } else {
                pendingSells = 0;
            }

            return singles.GetSellPrice(ArchetypeID, pendingSells);
        }

        public void Buy() {
            // With a recommendation of 3, the delta climbs to 3 and then stops, while a negative
            // delta can always move back up.
            if (pendingDelta < CommerceData.Recommendation() || pendingDelta < 0) {
                pendingDelta++;
                updatePredictedValues();
                markDirty();
            }
        }

        public void Sell() {
            int actualOwned = CommerceData.GetOwned();

            // With 2 owned, the delta can go 0, -1, -2 and then stops. While the delta is
            // positive, a sell just cancels a pending buy.
            if (pendingDelta > -actualOwned || pendingDelta > 0) {
                pendingDelta--;
                updatePredictedValues();
                markDirty();
            }
        }
        private void updatePredictedValues() {
            var tokenWallet = walletProvider.Get((int) CurrencyTypes.PhoenixForgeTicket) as PhoenixCurrencyWallet;

            // Pending buys show as a cost, e.g. a delta of 2 at price 50 gives -100. Pending sells
            // show the multi-sell total for their count as a gain.
            if (pendingDelta > 0) {
                tokenWallet.SetClientOffset(-(pendingDelta * singles.GetBuyPrice(ArchetypeID)));
            } else if (pendingDelta < 0) {
                tokenWallet.SetClientOffset(singles.GetMultiSellPrice(ArchetypeID, -pendingDelta));
            } else {
                tokenWallet.SetClientOffset(0);
            }
        }

        public void Commit() {
            // Returning before the reset keeps pendingDelta, so a later Commit can still send it
            // once the sell resolves.
            if (Finder.FindOrThrow<TransactionMutex>().TransactionInProgress(TransactionType.SellArchetype)) {
                // wait until the sell is resolved
                return;
            }

            if (pendingDelta > 0) {
                CommandUtil.Execute(new PurchaseSingleArchetypes(ArchetypeID, singles.GetBuyPrice(ArchetypeID), pendingDelta).Then(purchase => {
                    if (!string.IsNullOrEmpty(purchase.Error)) {
                        Debug.LogError(purchase.Error);
                    }
                }));
            } else if (pendingDelta < 0) {
                var pendingSellArchetypes = new System.Collections.Generic.Dictionary<ArchetypeID, int>() {
                    { ArchetypeID, -pendingDelta }
                };
                CommandUtil.Execute(new SellArchetypesCommand(pendingSellArchetypes).Then(sell => {
                    if (!string.IsNullOrEmpty(sell.Error)) {
                        Debug.LogError(sell.Error);
                    }
                }));
            }

            // The count is reset right after dispatch, whichever branch ran; the result callbacks
            // only log errors.
            pendingDelta = 0;
        }

        public void ClearPending() {
            if (pendingDelta == 0) {
                return;
            }

            pendingDelta = 0;

            var tokenWallet = walletProvider.Get((int) CurrencyTypes.PhoenixForgeTicket) as PhoenixCurrencyWallet;
            tokenWallet.SetClientOffset(0);
        }
    }
}
