/*
 * Requests the signed-in user's profile at Start and rebuilds one row per match history entry on
 * each Profile message. Each row is instantiated from the renderer prefab under this transform
 * with a composition holding a MatchHistoryData.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.localization;
using UnityEngine;
using UnityEngine.UI;

using solnerex.core.session;
using phoenix.profile.data;
using phoenix.profile.messages.incoming;
using phoenix.profile.messages.outgoing;
using solnerex.core.account;

namespace phoenix.profile.history
{
    class MatchHistoryView : MonoBehaviour
    {
        [SerializeField]
        private SubscriptionProvider historyRenderer;
        private readonly List<GameObject> historyRendererInstances = new List<GameObject>();

        private void Start()
        {
            SessionProvider sessionProvider = SessionProvider.Find();
            // The listener is added before the request is written, so the reply already has a
            // handler.
            sessionProvider.AddListener<Profile>(onProfileFound);
            string userName = Finder.FindOrThrow<AccountProvider>().Account.Username;
            sessionProvider.Write(new PhoenixGetProfile() { Name = userName });
        }

        private void onProfileFound(Profile profile)
        {
            // Previous rows are destroyed first, so repeated Profile messages replace the list
            // instead of appending to it.
            historyRendererInstances.ForEach(Destroy);
            historyRendererInstances.Clear();
            foreach (MatchHistoryItem historyItem in profile.MatchHistory)
            {                
                DataComposition historyData = new DataComposition();
                historyData.Add<MatchHistoryData>(new MatchHistoryData(historyItem));
                historyRendererInstances.Add(GameObjectUtil
                    .InstantiateWithDataComposition(historyRenderer, transform, historyData)
                    .gameObject);
            }
        }

        private void OnDestroy()
        {
            SessionProvider sp;
            // TryFind is used because the session provider may already be gone during teardown.
            if (Finder.TryFind(out sp))
            {
                sp.RemoveListener<Profile>(onProfileFound);
            }
        }
    }
}
