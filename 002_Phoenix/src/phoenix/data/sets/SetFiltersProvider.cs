/*
 * Holds the set filter list received from the session, keyed by ID. Request asks the server for it
 * until data arrives. handleSetData sorts the reply, builds the map and initializes the provider.
 * A disconnect clears it, so the next Request asks again. Request needs the session found in
 * Start.
 */
using System.Collections.Generic;
using solnerex.core.data.providers;
using solnerex.core.session;
using phoenix.attributes;
using UnityEngine;
using solnerex.core.ids;
using solnerex.core.data.async;

namespace phoenix.data.sets
{
	public class SetFiltersProvider : MapProvider<WrappedID, Set>, IAsyncData
	{
		SessionProvider session;

		const string getSetRequestMessageName = "GetSetFilters";

		/// <summary>
		/// Starts empty and uninitialized before any listener is added or any request is sent.
		/// </summary>
		void Awake()
		{
			reset();
		}

		void Start()
		{
			solnerex.core.Finder.FindOrThrow(out session);
			session.AddListener<AllSetFiltersList>(handleSetData);
			session.AddListener<SessionProvider.Disconnected>(reset);
		}

		void OnDestroy()
		{
			if (session != null)
			{
				session.RemoveListener<AllSetFiltersList>(handleSetData);
				session.RemoveListener<SessionProvider.Disconnected>(reset);
			}
		}

		public void Request()
		{
			if (!Initialized)
			{
				session.WriteSimpleMessage(getSetRequestMessageName);
			}
		}

		void handleSetData(AllSetFiltersList msg)
		{
			msg.FilterData.Sort(sortSetBySortOrder);
			Dictionary<WrappedID, Set> newSignals = new Dictionary<WrappedID, Set>();
			foreach (SetFilter signal in msg.FilterData)
			{
				Set set = new Set(signal.ID, signal.Attributes);
				// Dictionary.Add throws on a repeated ID.
				newSignals.Add(set.ID, set);
			}

			Initialize(newSignals);
		}

		int sortSetBySortOrder(SetFilter x, SetFilter y)
		{
			// Sets without a SortOrder sort last; e.g. orders 2, none, 1 become 1, 2, none.
			float xAttr = x.Attributes.GetAttribute(PhoenixAttributes.SortOrder).Value ?? float.MaxValue;
			float yAttr = y.Attributes.GetAttribute(PhoenixAttributes.SortOrder).Value ?? float.MaxValue;

			return xAttr.CompareTo(yAttr);
		}

		void reset()
		{
			writableAll.Clear();
			Initialized = false;
		}

		/// <summary>
		/// Linear search that returns the first set found whose SetNumbers contain the number;
		/// returns false and null when no set does.
		/// </summary>
		public bool GetSetFromSetNumber(int subSetNumber, out Set set)
		{
			set = null;
			foreach (KeyValuePair<WrappedID, Set> entry in writableAll)
			{
				if (entry.Value.SetNumbers.Contains(subSetNumber))
				{
					set = entry.Value;
					break;
				}
			}

			return set != null;
		}
	}
}
