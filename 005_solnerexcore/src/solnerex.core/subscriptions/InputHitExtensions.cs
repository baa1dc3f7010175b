using System;
using solnerex.core.input;
using UnityEngine;

namespace solnerex.core.subscriptions
{
    /// Finds the data under a pointer: the subscription provider of the front-most object it hits.
    public static class InputHitExtensions
    {
        public static SubscriptionProvider GetProviderFromHit(this InputHit? hit)
        {
            if (hit == null || hit.Value.Transforms == null || hit.Value.Transforms.Count == 0 || hit.Value.Transforms[0] == null)
            {
                return null;
            }
            return hit.Value.Transforms[0].GetComponentInParent<SubscriptionProvider>();
        }

        /// The provider's component of type T, or default when nothing is hit or the filter refuses the provider.
        public static T GetDataFromHit<T>(this InputHit? hit, Func<SubscriptionProvider, bool> filter)
        {
            var provider = hit.GetProviderFromHit();
            if (provider == null || provider.Data == null || !filter(provider))
            {
                return default(T);
            }
            return provider.Data.TryGetOne<T>();
        }
    }
}
