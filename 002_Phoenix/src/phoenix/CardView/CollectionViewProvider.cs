/*
 * Unity component that builds the card collection view's data on Start and keeps its item list in
 * step with the collection. Start creates the stacks and the filter data, taking each filter's
 * data from a "CardPreviewContext" object when one exists. It then builds a CollectionSource over
 * them and publishes a DataComposition through the required SubscriptionProvider. Each Update
 * compares the stacks' version with the last one seen. When they differ, it rebuilds the sorted
 * list of card compositions in AvailableItemsData, so subscribers see a new version.
 */
using solnerex.core.archetypes;
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using phoenix.data;
using phoenix.data.basic;
using phoenix.DeckEditor.composition.components;
using phoenix.DeckEditor.composition.filters;
using phoenix.deckEditor;
using phoenix.enums;
using phoenix.command;
using deckeditor.data;
using UnityEngine;

namespace phoenix.CardView {
    [RequireComponent(typeof(SubscriptionProvider))]
    public class CollectionViewProvider : MonoBehaviour {


        [SerializeField]
        private SortType sortType = SortType.Collection;

        public SubscriptionProvider SubscriptionProvider { get; private set; }


        /// <summary>
        /// Starts at ulong.MaxValue so the first Update sees a mismatch and fills the item list,
        /// unless the stacks version happens to equal that value.
        /// </summary>
        private ulong cachedStacksVersion = ulong.MaxValue;
        private CollectionStacks collectionStacks;
        private AvailableItemsData itemsData;
        private CollectionSource collectionSrc;


        public enum SortType { Collection, Rewards }

        private void Start() {

            SubscriptionProvider = GetComponent<SubscriptionProvider>();


            collectionStacks = new CollectionStacks();
            itemsData = new AvailableItemsData();

            var archetypeData = getInitialFilterData<phoenix.DeckEditor.composition.filters.ArchetypeFilterData>();

            var colorData = getInitialFilterData<ColorFilterData>();
            var costData = getInitialFilterData<CostFilterData>();
            var rarityData = getInitialFilterData<RarityFilterData>();
            var setData = getInitialFilterData<SetFilterData>();
            var typeData = getInitialFilterData<TypeFilterData>();
            var ownershipData = getInitialFilterData<OwnershipData>();
            var premiumData = getInitialFilterData<PremiumFilterData>();

            var textSearchData = new TextSearchFilterData();

            var showNoAvatarsData = new ShowNoAvatarsFilterData();

            // Built with an empty archetype-stacks array, so only the collection's stacks are
            // passed in.
            var remainingStacks = new RemainingStacks(collectionStacks, new IArchetypeStacks[0]);

            var ctx = ContextObjectUtil.GetContextObject("CardPreviewContext");

            // With a preview context, the name and description come from Clone() of its
            // components; without one, both start as empty text.
            DataComponent text = ctx != null ? ctx.GetOne<BasicName>().Clone() : new BasicName(string.Empty);
            DataComponent description = ctx != null ? ctx.GetOne<BasicDescription>().Clone() : new BasicDescription(string.Empty);

            if (ctx != null) {
                // A preview context overrides the serialized sortType, which updateData later
                // reads to pick the sort order.
                sortType = ctx.GetOne<CardPreviewContext>().SortType;
            }

            collectionSrc = new CollectionSource(remainingStacks, sortType, new global::deckeditor.data.DeckEditFilterData[] {
                archetypeData, colorData, costData, rarityData, textSearchData, setData, typeData, ownershipData, showNoAvatarsData, premiumData
            });

            SubscriptionProvider.Data = new DataComposition(
                new GameModeData(GameModes.None),
                itemsData,

                colorData,
                costData,
                rarityData,
                textSearchData,
                setData,
                typeData,
                ownershipData,
                premiumData,

                new CollectionCards(collectionSrc),
                text,
                description
            );
        }

        private void Update() {
            // Per-frame check: the list is rebuilt only when the stacks version differs from the
            // one recorded at the last rebuild.
            if (cachedStacksVersion != collectionStacks.StacksVersion) {
                updateData();
            }
        }

        private void updateData() {
            // The version is recorded before rebuilding, so each stacks change triggers one
            // rebuild.
            cachedStacksVersion = collectionStacks.StacksVersion;
            var map = collectionStacks.StacksByArchID;
            var cards = collectionStacks.CardsByArchID;

            var items = new List<PhoenixCardArchetype>(cards.Count);
            foreach (var cardKvp in cards) {
                var stack = map[cardKvp.Key];
                // Every stack that has a card in the list is flagged display-only before its card
                // is added.
                stack.DisplayOnly = true;
                items.Add(cardKvp.Value);
            }

            // Rewards uses the reward-preview ordering; any other sort type, including Collection,
            // uses the collection ordering.
            if (sortType == SortType.Rewards) {
                items.Sort(SortUtil.SortCardsForRewardPreviewView);
            } else {
                items.Sort(SortUtil.SortCardsForCollectionView);
            }

            // Passes each card's composition, in sorted order, to Items.Set.
            itemsData.Items.Set(items.Select(card => card.Composition));
        }


        private static T getInitialFilterData<T>() where T : global::deckeditor.data.DeckEditFilterData, new() {

            T t = null;

            var ctx = ContextObjectUtil.GetContextObject("CardPreviewContext");
            if (ctx != null) {
                t = ctx.TryGetOne<T>();
            }

            // Returns Clone() of the context's component cast back to T. With no context, or a
            // context lacking a T, it returns a fresh default T.
            return t != null ? (T)t.Clone() : new T();
        }
    }
}
