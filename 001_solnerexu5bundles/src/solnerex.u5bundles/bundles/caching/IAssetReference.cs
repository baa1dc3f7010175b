/*
 * Contracts for a tracked reference that loads a named asset by coroutine and exposes it; the
 * generic form retypes Asset.
 */
using UnityEngine;
using System.Collections;

namespace solnerex.u5bundles.bundles.caching {
    public interface IAssetReference : IReferenceTracker
    {
        UnityEngine.Object Asset { get; }
        IEnumerator Load(string assetName, string baseAssetName = null);
    }
    public interface IAssetReference<T> : IAssetReference, IReferenceTracker where T : UnityEngine.Object
    {
        new T Asset { get; }
    }
}
