/*
 * Builds the list of products on offer. Request sends GetAvailableProducts over the session, and
 * the AvailableProducts reply, heard through a listener added in Start, starts a coroutine. The
 * coroutine waits until Archetypes is initialized, then resolves each product ID to its
 * ProductData. Other components poll Initialized and then read All.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.commerce.messages.outgoing;
using solnerex.core.data.async;
using solnerex.core.session;
using UnityEngine;

namespace phoenix.commerce
{
	public class ProductProvider :
		MonoBehaviour,
		IAsyncData
	{
		private bool initialized;

		public bool Initialized
		{
			get { return initialized; }
		}

		#region Unity

		/// <summary>
		/// The listener is added in Start, so a reply that arrives before this component starts is
		/// not handled here.
		/// </summary>
		private void Start ()
		{
			SessionProvider sessionProvider = Finder.FindOrThrow<SessionProvider>();
			sessionProvider.AddListener<AvailableProducts>(onAvailableProducts);
		}

		private void OnDestroy ()
		{
			// Uses TryFind so teardown does not throw when the SessionProvider can no longer be
			// found.
			if (Finder.TryFind(out SessionProvider sessionProvider))
			{
				sessionProvider.RemoveListener<AvailableProducts>(onAvailableProducts);
			}
		}

		#endregion

		public void Request()
		{
			SessionProvider sessionProvider = Finder.FindOrThrow<SessionProvider>();
			sessionProvider.Write(new GetAvailableProducts(string.Empty, null));
		}

		public ReadOnlyCollection<ProductData> All { get; private set; }

		private void onAvailableProducts(AvailableProducts msg)
		{
			processProducts(msg).Execute();
		}

		/// <summary>
		/// Product IDs can only be resolved once the archetypes have loaded, so this yields one
		/// frame at a time until they have.
		/// </summary>
		IEnumerator processProducts(AvailableProducts msg)
		{
			Archetypes archetypes = Finder.FindOrThrow<Archetypes>();

			while (!archetypes.Initialized)
			{
				yield return null;
			}

			List<ProductData> all = new List<ProductData>(msg.Products.Length);

			foreach (ArchetypeID id in msg.Products)
			{
				ArchetypeComponent data = null;
				// An ID with no archetype is skipped, so All can be shorter than msg.Products.
				if (archetypes.All.TryGetValue(id, out data))
				{
					ProductData product = data.GetOne<ProductData>();
					all.Add(product);
				}
			}

			// All is assigned before the flag, so a poller that sees Initialized always finds the
			// complete list.
			All = all.AsReadOnly ();
			initialized = true;
		}
	}
}
