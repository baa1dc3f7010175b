/*
 * Keeps the player's owned counts in step with server messages. A GetCollectionCount request loads
 * the full list. Later add, remove, fulfil and open messages then adjust single counts, and a
 * disconnect wipes everything. Each change raises Version so readers can tell the counts moved.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.collection.messages.incoming;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.data.providers;
using solnerex.core.session;

namespace solnerex.core.collection
{
    /// The collection as the server counts it: asked for with GetCollectionCount once the session is up, then kept by the add/remove messages.
    public class WargCollectionSource : WargSource, ICollectionSource
    {
        /// <summary>
        /// Holds only archetypes with a nonzero total, because set removes zeroed entries.
        /// </summary>
        readonly Dictionary<ArchetypeID, CardCount> cardCounts = new Dictionary<ArchetypeID, CardCount>();
        readonly ReadOnlyDictionary<ArchetypeID, CardCount> readOnlyCounts;
        /// <summary>
        /// Stops a second GetCollectionCount from being sent while one is outstanding. It is
        /// cleared only on disconnect.
        /// </summary>
        bool requested;

        public WargCollectionSource(SessionProvider sessionProvider) : base(sessionProvider)
        {
            readOnlyCounts = new ReadOnlyDictionary<ArchetypeID, CardCount>(cardCounts);
            sessionProvider.AddListener<SessionProvider.Disconnected>(handle);
            sessionProvider.AddListener<CollectionCountFound>(handle);
            // Each Item moves its archetype's tradable or nontradable count by exactly one.
            sessionProvider.AddListener<ItemsAddedToCollection>(m => add(m.Items, 1));
            sessionProvider.AddListener<ItemsRemovedFromCollection>(m => add(m.Items, -1));
            sessionProvider.AddListener<ItemsRemovedFromCollectionById>(handle);
            sessionProvider.AddListener<ProductsFulfilled>(m => add(m.Items, 1));
            sessionProvider.AddListener<ProductsOpened>(handle);
        }

        public bool Initialized { get; private set; }

        public ulong Version { get; private set; }

        public ReadOnlyDictionary<ArchetypeID, CardCount> CardCounts { get { return readOnlyCounts; } }

        public void Request()
        {
            Initialize();
        }

        public override void Initialize()
        {
            // With no session yet nothing is sent and requested stays false, so a later Request
            // can still send the message.
            if (requested || !sessionProvider.Initialized) return;
            requested = true;
            sessionProvider.WriteSimpleMessage("GetCollectionCount");
        }

        void handle(SessionProvider.Disconnected evt)
        {
            // Dropping every count and the requested flag lets the next Request after reconnecting
            // load the list again.
            cardCounts.Clear();
            Initialized = false;
            requested = false;
            Version++;
        }

        void handle(CollectionCountFound evt)
        {
            // The full list replaces any earlier counts instead of merging with them.
            cardCounts.Clear();
            foreach (var count in evt.collectionCountList)
            {
                set(count.archetypeID, new CardCount { Tradable = count.tradable, Nontradable = count.nontradable });
            }
            Initialized = true;
            Version++;
        }

        void handle(ItemsRemovedFromCollectionById evt)
        {
            // Changes arriving before the full list has loaded are ignored, since that list will
            // include them.
            if (!Initialized) return;
            foreach (var item in evt.Items)
            {
                CardCount count;
                // A missing archetype gives a zero CardCount. Subtraction clamps at zero: 2
                // tradable minus 5 leaves 0.
                cardCounts.TryGetValue(item.archetypeID, out count);
                count.Tradable = System.Math.Max(0, count.Tradable - item.tradable);
                count.Nontradable = System.Math.Max(0, count.Nontradable - item.nontradable);
                set(item.archetypeID, count);
            }
            Version++;
        }

        void handle(ProductsOpened evt)
        {
            // Opened products leave the collection before their contents are added, but only when
            // the message asks for that.
            if (evt.GetDecrementItemCount()) add(evt.Products, -1);
            add(evt.Items, 1);
        }

        void add(Item[] items, int amount)
        {
            // Version rises once per message, even when the item list is empty.
            if (!Initialized || items == null) return;
            foreach (var item in items)
            {
                CardCount count;
                cardCounts.TryGetValue(item.ArchetypeID, out count);
                count.SetCountByTradable(item.IsTradable, System.Math.Max(0, count.GetCountByTradable(item.IsTradable) + amount));
                set(item.ArchetypeID, count);
            }
            Version++;
        }

        void set(ArchetypeID id, CardCount count)
        {
            if (count.Total == 0) cardCounts.Remove(id);
            else cardCounts[id] = count;
        }
    }
}
