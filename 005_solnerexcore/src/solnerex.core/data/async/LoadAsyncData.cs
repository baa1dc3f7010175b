/*
 * Requests every provider, then checks once per frame and drops those that report Initialized,
 * ending when none is left or after 60 seconds of real time. It ends normally either way and logs
 * the missing ones, so callers look at PendingData afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.commands;
using UnityEngine;

namespace solnerex.core.data.async
{
    /// Requests each provider's data and waits until all are initialized, or gives up after a while; PendingData then
    /// holds those still missing.
    public class LoadAsyncData : Command
    {
        public const float TimeoutSeconds = 60f;

        private readonly IEnumerable<IAsyncData> providers;

        public LoadAsyncData(IEnumerable<IAsyncData> providers)
        {
            this.providers = providers;
            // Empty until execution starts, so reading it before the run shows nothing pending.
            PendingData = new List<IAsyncData>();
        }

        public LoadAsyncData(params IAsyncData[] providers) : this((IEnumerable<IAsyncData>)providers)
        {
        }

        public List<IAsyncData> PendingData { get; private set; }

        protected override IEnumerator execute()
        {
            // The list is rebuilt on each run; providers that are already initialized are
            // requested too and drop out on the first check.
            PendingData = providers.ToList();
            foreach (var provider in PendingData)
            {
                provider.Request();
            }
            // Real time since startup, so a time scale of zero does not stall the timeout.
            float giveUpAt = Time.realtimeSinceStartup + TimeoutSeconds;
            while (true)
            {
                PendingData.RemoveAll(provider => provider.Initialized);
                if (PendingData.Count == 0) yield break;
                if (Time.realtimeSinceStartup >= giveUpAt)
                {
                    Debug.LogErrorFormat("Data did not load in time: {0}", string.Join(", ", PendingData.Select(p => p.GetType().Name)));
                    yield break;
                }
                yield return null;
            }
        }
    }
}
