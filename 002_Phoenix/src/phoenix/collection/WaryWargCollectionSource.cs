/*
 * Keeps per-archetype counts of tradable and nontradable cards from session messages. Initialize
 * subscribes to collection and commerce messages and asks for a full count. The count reply
 * replaces every count and marks the source initialized. After that, add, remove, fulfil and open
 * messages adjust the counts one step at a time and raise Version. Any count that would go below
 * zero is set to zero and logged, and an archetype whose total reaches zero is dropped. A
 * disconnect clears the counts and both flags. Change messages that arrive within
 * SUSPICIOUS_SECONDS of the first count reply cause a new full request.
 */
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.collection.messages.incoming;
using solnerex.core.data.async;
using solnerex.core.session;
using solnerex.core.commerce.messages.incoming;

using System.Collections.Generic;

using solnerex.core.data.providers;
using solnerex.core.networking.wargServer;
using solnerex.core.networking.wargServer.messages.outgoing;
using UnityEngine;
using solnerex.core.data.composition;

namespace phoenix.collection
{
	/// <summary>
	/// A VersionedList based on WargSource that is designed to be used to store collections
	/// If you're going to use this in another place, please consider hooking it up to
	/// CollectionScene.OnMessageItemsAddedToCollection as well.
	/// </summary>
	public class WaryWargCollectionSource : WargSource, ICollectionSource, IVersionedModel
	{
		///<summary>The number limit needed to checke whether the "baseline number" arrived after an ItemsChanged arrives</summary>
		private const float SUSPICIOUS_SECONDS = 50f;

		/// <summary>
		/// Time we first received a collection message.
		/// If we receivie an ItemsChanged message before the "first message" plus "SUSPICIOUS_SECONDS"
		/// - we re-requeset the "baseline" count
		/// </summary>
		private float firstCollectionTime = float.NaN;

		/// <summary>
		/// Backing store for the count views; updateCounts keeps only archetypes with a nonzero
		/// total in it.
		/// </summary>
		private readonly Dictionary<ArchetypeID, CardCount> cardCounts;

		public bool Initialized { get; private set; }

		public ReadOnlyDictionary<ArchetypeID, CardCount> CardCounts
		{
			get
			{
				if (!Initialized)
				{
					throw new System.InvalidOperationException("Not initialized");
				}

				return UnsafeCardCounts;
			}
		}

		private readonly ReadOnlyDictionary<ArchetypeID, CardCount> UnsafeCardCounts;
		private bool loading;

		void ICollectionSource.Request()
		{
			Initialize();
		}

		public ulong Version { get; private set; }

		public WaryWargCollectionSource(SessionProvider sessionProvider) : base(sessionProvider)
		{
			Initialized = false;
			cardCounts = new Dictionary<ArchetypeID, CardCount>();
			UnsafeCardCounts = new ReadOnlyDictionary<ArchetypeID, CardCount>(cardCounts);

			this.sessionProvider.AddListener<SessionProvider.Disconnected>(handle);

			Version = 1;
		}

		public override void Initialize()
		{
			// The loading flag stops a second request while one is pending. Once a reply has set
			// Initialized, later calls do nothing until a disconnect resets both flags.
			if (!Initialized && !loading)
			{
				sessionProvider.AddListener<CollectionCountFound>(handle);
				sessionProvider.AddListener<ItemsAddedToCollection>(handle);
				sessionProvider.AddListener<ItemsRemovedFromCollection>(handle);
				sessionProvider.AddListener<ItemsRemovedFromCollectionById>(handle);
				sessionProvider.AddListener<ProductsFulfilled>(handle);
				sessionProvider.AddListener<ProductsOpened>(handle);
				request();
			}
		}

		private void request()
		{
			// Set before sending, so checkSuspicious does not request again while this request is
			// pending; a count reply or a disconnect clears it.
			loading = true;
			
			sessionProvider.WriteSimpleMessage("GetCollectionCount");
		}

		private void handle(SessionProvider.Disconnected evt)
		{
			cardCounts.Clear();

			loading = false;
			Initialized = false;
		}

		private void handle(CollectionCountFound evt)
		{
			//if this is the first message, save the time
			if(float.IsNaN(firstCollectionTime))
			{
				// Only the first reply ever sets this time. Later requests, including those from
				// checkSuspicious, leave the window measured from that first reply.
				firstCollectionTime = Time.unscaledTime;
			}

			Initialized = true;
			Version++;

			// The reply is a full snapshot, so earlier counts are thrown away rather than merged.
			cardCounts.Clear();

			foreach (CollectionCount collection in evt.collectionCountList)
			{
				CardCount cardCount = new CardCount();
				// Each new CardCount starts empty, so these calls set the reported values, clamped
				// at zero. For example, tradable 3 and nontradable -1 give 3 and 0, and the -1 is
				// logged.
				ensurePositiveAfterMod(collection.archetypeID, true, collection.tradable, ref cardCount);
				ensurePositiveAfterMod(collection.archetypeID, false, collection.nontradable, ref cardCount);

				updateCounts(collection.archetypeID, cardCount);
			}

			loading = false;
		}

		private void modifyCountNumber(Item[] items, int amount)
		{
			// Every item in the array moves its archetype's count by amount, so an item listed
			// twice counts twice.
			if(amount != 0)
			{
				Version++;
				foreach(Item item in items)
				{
					CardCount cardCount;
					// The TryGetValue result is ignored; for an archetype not in the dictionary,
					// cardCount keeps its type's default value.
					cardCounts.TryGetValue(item.ArchetypeID, out cardCount);

					ensurePositiveAfterMod(item.ArchetypeID, item.IsTradable, amount, ref cardCount);

					updateCounts(item.ArchetypeID, cardCount);
				}
			}
		}

		private void ensurePositiveAfterMod(ArchetypeID archID, bool isTradable, int mod, ref CardCount count)
		{
			// Example: a tradable count of 1 with mod -2 gives -1, which is logged and stored as
			// 0.
			int updatedCount = count.GetCountByTradable(isTradable) + mod;
			if(updatedCount < 0)
			{
				logNegativeCountError(archID, isTradable, updatedCount);
				updatedCount = 0;
			}

			count.SetCountByTradable(isTradable, updatedCount);
		}

		private void logNegativeCountError(ArchetypeID arch, bool isTradable, int value)
		{
			var error = new LogClientError("CollectionError", "Collection count is negative.", new Dictionary<string, string> { { "ArchetypeID", arch == null ? string.Empty : arch.ToString() }, { "IsTradable", isTradable.ToString() }, { "Value", value.ToString() } }, false);

			Debug.LogError(string.Format("Collection negative: {0}, Count.{1} = {2}", arch, isTradable ? "Tradable" : "Nontradable", value));
			logError(error);
		}

		private void logError(LogClientError error)
		{
			// The error goes to the server only while the session is initialized; the console log
			// in the caller is written either way.
			if(sessionProvider.Initialized)
			{
				sessionProvider.Write(error);
			}
		}

		private void removeCountNumber(CollectionCount[] items)
		{
			Version++;
			foreach (CollectionCount item in items)
			{
				CardCount cardCount;
				cardCounts.TryGetValue(item.archetypeID, out cardCount);

				// The message quantities are subtracted as given, with tradable and nontradable
				// handled separately.
				ensurePositiveAfterMod(item.archetypeID, true, -item.tradable, ref cardCount);
				ensurePositiveAfterMod(item.archetypeID, false, -item.nontradable, ref cardCount);

				updateCounts(item.archetypeID, cardCount);
			}
		}

		private void updateCounts(ArchetypeID archetypeID, CardCount cardCount)
		{
			// Removing entries with a zero total keeps only owned archetypes in the dictionary; a
			// later add creates the entry again.
			if (cardCount.Total == 0)
			{
				cardCounts.Remove(archetypeID);
			}
			else
			{
				cardCounts[archetypeID] = cardCount;
			}
		}

		private void handle(ItemsAddedToCollection evt)
		{
			// Change messages are ignored until the first count reply has filled the dictionary.
			if(Initialized)
			{
				modifyCountNumber(evt.Items, 1);
				checkSuspicious(evt);
			}
		}

		private void handle(ItemsRemovedFromCollection evt)
		{
			if(Initialized)
			{
				modifyCountNumber(evt.Items, -1);
				checkSuspicious(evt);
			}
		}

		private void handle(ItemsRemovedFromCollectionById evt)
		{
			if (Initialized)
			{
				removeCountNumber(evt.Items);
				checkSuspicious(evt);
			}
		}

		private void handle(ProductsFulfilled evt)
		{
			if(Initialized)
			{
				modifyCountNumber(evt.Items, 1);
				checkSuspicious(evt);
			}
		}

		private void handle(ProductsOpened evt)
		{
			if (Initialized)
			{
				//remove items
				if(evt.GetDecrementItemCount())
					modifyCountNumber(evt.Products, -1);

				//add items
				modifyCountNumber(evt.Items, 1);
				checkSuspicious(evt);
			}
		}

		private void checkSuspicious(object sender)
		{
			// Example: the first reply comes at time 10 and an add arrives at 40, before 60, with
			// no request pending; this logs the message and requests a full count again.
			if(!loading && Time.unscaledTime < firstCollectionTime + SUSPICIOUS_SECONDS)
			{
				Debug.LogErrorFormat("Suspicious message {0} received only {1} second(s) after first collection message.", sender.GetType(), (int)(Time.unscaledTime - firstCollectionTime));
				request();
			}
		}
	}
}
