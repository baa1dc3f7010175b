/*
 * Keeps the server's open flag for each feature: Request subscribes to the session once and asks
 * for statuses, each reply merges into the table and marks it initialized, and a disconnect
 * empties it; every change bumps Version for watchers.
 */
using System.Collections.Generic;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using solnerex.core.session;
using solnerex.core.switchboard.messages.incoming;
using UnityEngine;

namespace solnerex.core.switchboard
{
    /// The features the server opens or closes, asked for from the session; a feature it does not name is closed.
    public class FeatureSwitchboard : MonoBehaviour, IAsyncData, IVersionedModel
    {
        readonly Dictionary<string, FeatureStatus> statuses = new Dictionary<string, FeatureStatus>();
        SessionProvider session;

        public bool Initialized { get; private set; }

        public ulong Version { get; private set; }

        public void Request()
        {
            // Subscribes only on the first call, so repeated requests don't add duplicate
            // listeners.
            if (session == null)
            {
                session = SessionProvider.Find();
                session.AddListener<FeatureStatuses>(handle);
                session.AddListener<SessionProvider.Disconnected>(handle);
            }
            session.WriteSimpleMessage("GetFeatureStatuses");
        }

        public FeatureStatus GetStatus(string feature)
        {
            FeatureStatus status;
            // An unknown feature gets a new closed status that is not stored in the table.
            return statuses.TryGetValue(feature, out status) ? status : new FeatureStatus(feature, false);
        }

        void handle(FeatureStatuses message)
        {
            // Merges rather than replaces: a feature missing from this reply keeps its earlier
            // status.
            foreach (var feature in message.Features) statuses[feature.Key] = new FeatureStatus(feature.Key, feature.Value);
            Initialized = true;
            Version++;
        }

        void handle(SessionProvider.Disconnected message)
        {
            statuses.Clear();
            Initialized = false;
            Version++;
        }
    }
}
