/*
 * Keeps one background prefab instance as a child, chosen from the selected node or, when nothing
 * is selected, from the last node of the selected chapter. The instance is replaced only when the
 * resolved prefab name changes. Otherwise the existing instance stays and only its Data is
 * refreshed. Prefabs load from Resources under a fixed folder as SubscriptionProviders so the
 * selection can be handed to them.
 */
using System;
using System.Linq;
using System.IO;
using solnerex.core.match;
using solnerex.core.ids;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign;
using solnerex.core;
using solnerex.core.util;
using UnityEngine;

namespace phoenix.advancedCampaign.subscribers
{
    /// <summary>
    /// This class instantiates the background image prefab for the current campaign show on node select
    /// </summary>
    public class AdvancedCampaignNodeBackgroundRenderer : VersionedSubscriber<solnerex.core.data.SelectedData>
    {
        /// <summary>
        /// Name of the prefab currently instantiated, compared on each update so an unchanged name
        /// does not reload.
        /// </summary>
        string currentPrefabName = string.Empty;
        const string PrefabFolder = "CampaignImages/NodeBackgrounds/";
        SubscriptionProvider instance = null;

        protected override void dirtyUpdate()
        {
            var item = model.Selected;
            if (item == null)
            {
                // With no selection, reads the selected chapter index and takes the Last node that
                // GetNodesForChapter returns for it.
                var currentChapter = model.GetOne<solnerex.core.data.SelectedData<int>>().Selected;
				var advancedCampaignNodeData = model.GetOne<AdvancedCampaignNodeData>();
                var firstNodeByChapter = advancedCampaignNodeData.GetNodesForChapter(currentChapter).Last();
                item = firstNodeByChapter;
            }

			string prefabName = item != null ? item.GetOne<CampaignNodeVisualData>().BackgroundPrefab : string.Empty;
     
            // Any name change, including a change to empty, destroys the previous instance first,
            // so an empty name leaves no background at all.
            if (prefabName != currentPrefabName) {
                currentPrefabName = prefabName;
                if (instance != null) {
                    DestroyImmediate(instance.gameObject);
                    instance = null;
                }

                // don't continue if there's no prefab name to load
                if (String.IsNullOrEmpty(prefabName))
                    return;

                // The folder already ends in a slash, so a prefab name such as "Forest" gives
                // "CampaignImages/NodeBackgrounds/Forest". LoadAll returns every
                // SubscriptionProvider found at that path.
                SubscriptionProvider[] prefabsByName = Resources.LoadAll<SubscriptionProvider>(Path.Combine(PrefabFolder, prefabName));
                if (prefabsByName.Length == 0) {
                    UnityEngine.Debug.LogWarningFormat("Couldn't find a background prefab for node {0} by name {1}", item.GetOne<phoenix.campaign.NodeData>().Node, prefabName);
                    return;
                }
                // Duplicates only log a warning, and the first one returned is used.
                if (prefabsByName.Length > 1) {
					UnityEngine.Debug.LogWarningFormat("Found more than one background prefab for node {0} by name {1}", item.GetOne<phoenix.campaign.NodeData>().Node, prefabName);
                }

				instance = Instantiate(prefabsByName.First()) as SubscriptionProvider;
                instance.transform.SetParent(transform, false);
            }

            // Passes model.Selected rather than the fallback node, so when nothing is selected the
            // instance receives null.
            if (instance != null) {
                instance.Data = model.Selected;
            }
        }
    }
}
