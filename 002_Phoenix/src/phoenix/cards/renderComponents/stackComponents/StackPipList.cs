/*
 * Renders a card stack's copy counts as a row of pips in an ItemList. At start it checks whether a
 * collection view exists. That choice decides whether counts come from the player's collection or
 * from the deck editor's deck, remaining stacks and sideboard. On each dirty update it builds one
 * PipData per slot up to max, marking owned, in-use and sellback-locked slots. It adds one excess
 * pip when more copies exist than slots.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.layout.itemlist;
using phoenix.deckEditor;
using UnityEngine;

namespace phoenix.cards.renderComponents.stackComponents {
    public sealed class StackPipList : VersionedSubscriber<ArchetypeStack> {

        [SerializeField]
        private ItemList itemList;

        [SerializeField]
        private int available = 0;

        [SerializeField]
        private int inDeck = 0;

        [SerializeField]
        private int inSideboard = 0;

        [SerializeField]
        private int max = 0;

        private Collection collection;
        private DeckEditScene deckEditScene;

        private global::deckeditor.data.OwnershipData ownership;
        private ArchetypeSourceData sourceData;
        private bool isCollection;
        private RemainingStacks remaining;

        private int sellbackThreshold;

        private readonly List<StackItemPip.PipData> pipData = new List<StackItemPip.PipData>();

        protected override void start() {
            base.start();

            if (itemList == null) {
                // A missing itemList fails at start rather than on the first update.
                throw new NullReferenceException();
            }

            Finder.TryFind(out collection);
            Finder.TryFind(out deckEditScene);
            CardView.CollectionViewProvider collectionViewProvider;
            // A CollectionViewProvider in the scene selects collection mode and supplies
            // ownership; otherwise deck-editor mode reads ownership and remaining stacks from
            // deckEditScene.
            isCollection = Finder.TryFind(out collectionViewProvider);
            if (isCollection) {
                ownership = collectionViewProvider.gameObject.GetComponent<SubscriptionProvider>().Data.GetOne<global::deckeditor.data.OwnershipData>();
            }
            else {
                ownership = deckEditScene.Model.Composition.GetOne<global::deckeditor.data.OwnershipData>();
                remaining = deckEditScene.Model.RemainingStacks;
            }
        }

        protected override void modelChanged() {
            base.modelChanged();

            sourceData = model.GetOne<ArchetypeSourceData>();
            // A missing sellback threshold value counts as 0, which locks no pips.
            sellbackThreshold = model.Archetype.GetAttribute(phoenix.attributes.PhoenixAttributes.SellbackThreshold).Value ?? 0;

        }

        protected override ulong version {
            get {
                // Ownership changes and, in deck-editor mode, changes to remaining counts or
                // stacks also mark the pips dirty. In collection mode remaining is null and adds
                // 0.
                return base.version + ownership.Version + (remaining == null ? 0 : ((ulong) remaining.CountsVersion + (ulong)remaining.StacksVersion));
            }
        }

        protected override void dirtyUpdate() {
            available = 0;
            inDeck = 0;
            inSideboard = 0;
            max = deckbuilder.DeckConstants.Default.MaxCardInstancesDefault;

            // Free-mana cards return before SetData, so itemList is not updated for them.
            if (model.Archetype.CardTypeData.IsFreeMana) {
                return;
            }

            if (isCollection) {
                CardCount count;
                if (collection.CardCounts.TryGetValue(model.Archetype.ArchetypeID, out count)) {
                    available = count.Total;
                }

            }
            else {
                // In deck-editor mode, available starts as the remaining copies plus the copies in
                // the deck.
                var availableBase = 0;
                deckEditScene.Model.Deck.CardCounts.TryGetValue(model.Archetype.ArchetypeID, out inDeck);
                deckEditScene.Model.RemainingStacks.Counts.TryGetValue(model.Archetype.ArchetypeID, out availableBase);
                available = availableBase;
                available += inDeck;
                // Draft caps the slots at the smaller of the available copies and the draft limit,
                // and skips the sideboard below.
                if (sourceData.Source == ArchetypeSourceData.Sources.Draft) {
                    max = Math.Min(available, deckbuilder.DeckConstants.Draft.MaxCardInstancesDefault);
                }
                else if (sourceData.Source == ArchetypeSourceData.Sources.Sideboard) {
                    max = available;
                }
                // Non-draft sources also count sideboard copies toward available, and a Sideboard
                // source sets max to that total. For example, 1 remaining, 2 in deck and 1 in
                // sideboard gives available 4 and four pips.
                if (sourceData.Source != ArchetypeSourceData.Sources.Draft) {
                    deckEditScene.Model.Sideboard.CardCounts.TryGetValue(model.Archetype.ArchetypeID, out inSideboard);
                    available += inSideboard;
                    if (sourceData.Source == ArchetypeSourceData.Sources.Sideboard) {
                        max = available;
                    }
                }
            }

            for (var i = 0; i < max; i++) {
                var data = new StackItemPip.PipData();
                data.Owned = i < available;
                // A pip is in use while its index is below deck plus sideboard copies. With 2 in
                // deck and 1 in sideboard, pips 0 to 2 are in use and pip 3 is not.
                data.Available = inSideboard + inDeck - i > 0;
                data.ShowningUnowned = ownership.CanShowUnowned && ownership.DoShowUnowned;

                // The first sellbackThreshold pips are locked, except for draft cards.
                data.SellbackLocked = (i < sellbackThreshold) && !(sourceData.Source == ArchetypeSourceData.Sources.Draft);

                pipData.Add(data);
            }

            // One extra pip marks copies beyond the slot count.
            if (available > max) {
                var extra = new StackItemPip.PipData {
                    Excess = true
                };
                pipData.Add(extra);
            }

            itemList.SetData(pipData);
            // The shared buffer is cleared after SetData so the next update starts empty.
            pipData.Clear();
        }
    }
}
