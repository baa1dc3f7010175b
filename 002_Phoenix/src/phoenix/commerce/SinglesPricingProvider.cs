/*
 * Serves buy and sell prices for single cards. Base prices come from a PriceMapping built from the
 * PhoenixSinglesPrices message, and per-archetype override prices are layered on top. Request must
 * run first: it creates the override dictionaries, subscribes to both replies and sends both
 * requests. Each reply increments Version, so versioned subscribers redraw. Only the base-price
 * reply sets Initialized.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.data.async;
using solnerex.core.session;
using UnityEngine;
using phoenix.commerce.messages;
using System;
using System.Collections.Generic;
using solnerex.core.data.composition;

namespace phoenix.commerce
{
	public class SinglesPricingProvider : MonoBehaviour, IAsyncData, IVersionedModel
	{
		private PriceMapping map;
		private SessionProvider sessionProvider;
		private Dictionary<ArchetypeID, OverridePrice> buyOverrides;
		private Dictionary<ArchetypeID, OverridePrice> sellOverrides;

		public bool Initialized { get; private set; }
		public ulong Version { get; private set; }

		public void Request()
		{
			// The dictionaries are created before the listeners are added, so an override reply
			// always finds them.
			buyOverrides = new Dictionary<ArchetypeID, OverridePrice>();
			sellOverrides = new Dictionary<ArchetypeID, OverridePrice>();
			sessionProvider = Finder.FindOrThrow<SessionProvider>();
			sessionProvider.AddListener<PhoenixSinglesPrices>(handleSinglesPrices);
			sessionProvider.AddListener<OverridePrices>(handleOverridePrice);
			sessionProvider.WriteSimpleMessage("RequestOverridePrices");
			sessionProvider.WriteSimpleMessage("PhoenixRequestSinglesPrices");
		}

		private void OnDestroy()
		{
			if (sessionProvider != null)
			{
				sessionProvider.RemoveListener<PhoenixSinglesPrices>(handleSinglesPrices);
				sessionProvider.RemoveListener<OverridePrices>(handleOverridePrice);
			}
		}

		private void handleSinglesPrices(PhoenixSinglesPrices prices)
		{
			map = new PriceMapping(prices);
			Initialized = true;
			Version++;
		}

		private void handleOverridePrice(OverridePrices prices)
		{
			// Every override message replaces the whole set. When several entries share an
			// archetype and direction, the last one wins.
			buyOverrides.Clear();
			sellOverrides.Clear();

			foreach (var price in prices.Prices)
			{
				if (price.BuySell == OverridePrice.OverrideType.Buy)
				{
					buyOverrides[price.ArchetypeID] = price;
				}
				else
				{
					sellOverrides[price.ArchetypeID] = price;
				}
			}

			Version++;
		}

		public int GetBuyPrice(ArchetypeID archetypeID)
		{
			// A live override takes precedence over the base table.
			if (buyOverrides.TryGetValue(archetypeID, out OverridePrice price) && 
				IsTimeValid(price))
			{
				return price.Price.Value;
			}

			return map.GetBuyPrice(archetypeID);
		}

		/// <summary>
		/// A sell override applies only while its Quantity is positive and above consideredSold.
		/// With Quantity 3, consideredSold 2 uses the override, but consideredSold 3 falls back to
		/// the base price.
		/// </summary>
		public int GetSellPrice(ArchetypeID archetypeID, int consideredSold)
		{
			if (sellOverrides.TryGetValue(archetypeID, out OverridePrice price) &&
				IsTimeValid(price) &&
				price.Quantity > 0 &&
				price.Quantity > consideredSold)
			{
				return price.Price.Value;
			}

			return map.GetSellPrice(archetypeID);
		}

		/// <summary>
		/// The first min(count, Quantity) copies sell at the override price and the rest at the
		/// base price. With count 5, Quantity 2, override 30 and base 10, the result is 3×10 + 2×30
		/// = 90.
		/// </summary>
		public int GetMultiSellPrice(ArchetypeID archetypeID, int count)
		{
			OverridePrice price;
			if (sellOverrides.TryGetValue(archetypeID, out price) &&
				IsTimeValid(price) &&
				price.Quantity > 0)
			{
				int cheaperCount = Math.Min(count, price.Quantity);
				return (count - cheaperCount) * map.GetSellPrice(archetypeID) + 
					cheaperCount * price.Price.Value;
			}
			else
			{
				return map.GetSellPrice(archetypeID) * count;
			}
		}

		/// <summary>
		/// An override counts as live while its end time is still after the server's current time,
		/// or when EndTime equals 0.
		/// </summary>
		private bool IsTimeValid(OverridePrice overridePrice)
		{
			var endTime = overridePrice.EndTime;
			return (endTime - sessionProvider.Session.ServerTimeNow()).TotalMilliseconds > 0
				|| overridePrice.EndTime.Equals(0);
		}
	}
}
