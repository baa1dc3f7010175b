/*
 * Component that asks the server for the draft modes manifest and keeps its product and reward
 * tables per draft mode. Start registers the listener, Request sends the query, and the reply
 * replaces both tables. Initialized turns true once a reply has set both; the getters read those
 * tables, so call them only after that.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.session;
using phoenix.data.draft.messages;
using phoenix.enums;
using UnityEngine;

namespace phoenix.Draft
{
    public class DraftManifest : MonoBehaviour, solnerex.core.data.async.IAsyncData
    {
        private Dictionary<DraftModes, ArchetypeID> _productByMode;
        private Dictionary<DraftModes, Dictionary<int, List<ChestRewardStates>>> _rewardsByMode;

        public bool Initialized
        {
            get { return _rewardsByMode != null && _productByMode != null; }
        }

        public void Request()
        {
            Finder.FindOrThrow<SessionProvider>().Write(data.draft.messages.Outgoing.GetDraftManifest());
        }

        private void Start()
        {
            Finder.FindOrThrow<SessionProvider>().AddListener<DraftModesManifest>(handleModeInfo);
        }

        private void OnDestroy()
        {
            SessionProvider session;
            // TryFind keeps teardown from throwing when no SessionProvider can be found.
            if (Finder.TryFind(out session))
            {
                session.RemoveListener<DraftModesManifest>(handleModeInfo);
            }
        }

        public Dictionary<int, List<ChestRewardStates>> GetRewardsForMode(DraftModes mode)
        {
            // An unknown mode gives a logged warning and a fresh empty dictionary, not null.
            if (_rewardsByMode.ContainsKey(mode))
            {
                return _rewardsByMode[mode];
            }
            Debug.LogWarningFormat("No rewards for mode {0}", mode);
            return new Dictionary<int, List<ChestRewardStates>>();
        }

        public ArchetypeID GetProductForMode(DraftModes mode)
        {
            // Unlike the reward lookup, an unknown mode throws KeyNotFoundException.
            return _productByMode[mode];
        }

        private void handleModeInfo(DraftModesManifest evt)
        {
            _rewardsByMode = evt.RewardsByMode;
            _productByMode = evt.ProductByMode;
        }
    }
}
