/*
 * Keeps one persistent object per app that holds finalized order ids. Get returns the existing one
 * or creates it, keeps it across scene loads and tags it for lookup.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using UnityEngine;

namespace phoenix.commerce.external.steamStore
{
    class FinalizeOrderMutex : MonoBehaviour
    {
		//<orderId>
		public readonly HashSet<UInt64> FinalizedOrders = new HashSet<ulong>();

		static public FinalizeOrderMutex Get() {
			FinalizeOrderMutex mutex;
			if (!Finder.TryFind(out mutex)) {
				GameObject go = new GameObject();
				mutex = go.AddComponent<FinalizeOrderMutex>();
				GameObject.DontDestroyOnLoad(mutex.gameObject);
				mutex.gameObject.tag = "FastFind";
			}

			return mutex;
		}
    }
}
