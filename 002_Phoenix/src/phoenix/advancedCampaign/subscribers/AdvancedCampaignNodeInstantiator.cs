/*
 * Rebuilds the node display for the selected chapter of the subscribed SelectedData<int>.
 * dirtyUpdate destroys every previously created node, then walks the chapter's nodes and skips
 * invisible ones. It picks each prefab by name from Resources, falling back to the serialized
 * default, then parents and binds each instance and tracks it in instances for the next rebuild.
 * Along the way it flags the last won node, attaches seen unlocks from preferences and queues
 * event-system selection of the currently selected node.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.input.compositeModule;
using phoenix.advancedCampaign.data;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.demoMode;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace phoenix.advancedCampaign.subscribers
{
  /// <summary>
  /// Instantiates node prefabs based on the selected chapter
  /// </summary>
  public class AdvancedCampaignNodeInstantiator : VersionedSubscriber<SelectedData<int>>
  {
    #region Constants

    /// <summary>
    /// Resources subfolder; the node's prefab name is appended, e.g. name Round loads from
    /// CampaignImages/NodePrefabs/Round.
    /// </summary>
    private const string PrefabFolder = "CampaignImages/NodePrefabs/";

    #endregion

    #region MemberData

    [SerializeField]
    [FormerlySerializedAs("nodePrefab")]
    [Tooltip("The default prefab to use when instantiating nodes.")]
    private SubscriptionProvider defaultNodePrefab;

    /// <summary>
    /// Instances made by the last rebuild, kept so the next rebuild can destroy them.
    /// </summary>
    private readonly List<SubscriptionProvider> instances = new List<SubscriptionProvider>(5);

    #endregion

    #region Framework

    protected override void dirtyUpdate()
    {
      if (this.model == null)
        return;

      // destroy all of the instantiated node prefabs
      foreach (var node in this.instances)
      {
        // DestroyImmediate, not Destroy, so the old children are gone before the new instances are
        // parented below.
        DestroyImmediate(node.gameObject);
      }
      this.instances.Clear();

      AdvancedCampaignNodeData advancedCampaignNodeData = this.model.GetOne<AdvancedCampaignNodeData>();
      // find the list of nodes for this chapter
      ReadOnlyVersionedList<DataComposition> nodes = advancedCampaignNodeData.GetNodesForChapter(this.model.Selected);

      foreach (var node in nodes)
      {
        CampaignNodeVisualData visualData = node.GetOne<CampaignNodeVisualData>();

        if (visualData.Invisible)
        {
          // Node is supposed to remain invisible through entire campaign
          continue;
        }

        // instantiate the node prefab
        var nodePrefabObj = this.getNodePrefab(visualData);
        // if no node prefab is found, skip this node
        if (nodePrefabObj == null)
        {
          Debug.LogErrorFormat("Couldn't find a node prefab to instantiate for node {0}.", node.GetOne<NodeData>().Node);
          continue;
        }

        SubscriptionProvider instance = Object.Instantiate(nodePrefabObj);

        // parent it to instantiator's transform
        instance.transform.SetParent(this.transform, false);
        instance.transform.SetAsLastSibling();

        if (DemoMode.Activated)
        {
          instance.gameObject.AddComponent<DemoCampaignNodeAnimationOverrides>();
        }

        // save a reference to instance
        instance.Data = node;

        // update NodeData attributes individually that aren't part of CampaignNodeVisualData
        NodeData nodeData = instance.Data.GetOne<NodeData>();
        // Marks the node as last won only when it matches the previously completed node and a node
        // is still available; this code only ever sets the flag to true.
        if (advancedCampaignNodeData.GetPreviouslyCompletedNode() == nodeData.SolitaireID && advancedCampaignNodeData.GetFirstAvailableNode() != null)
        {
          nodeData.LastWonNode = true;
        }

        // get seen node unlocks
        if (!instance.Data.Has<SeenCampaignNodesData>())
        {
          // Seen unlocks are stored as one string joined by '|', e.g. "a|b" becomes [a, b]. Node
          // data that already has SeenCampaignNodesData keeps it, so the preference is read once
          // per node data.
          var seenUnlocks = new List<string>(Prefs.Instance.SeenCampaignUnlocks.Get().Get().Split('|'));
          instance.Data.Add(new SeenCampaignNodesData(seenUnlocks));
        }

        var selectedNode = this.Model.GetOne<SelectedData>().Selected;
        if (selectedNode != null && nodeData.Node == selectedNode.GetOne<NodeData>().Node)
        {
          Selectable nodeSelectable = instance.GetComponent<Selectable>();
          if (nodeSelectable != null && nodeSelectable.IsActive() && nodeSelectable.interactable)
          {
            // Only an active, interactable Selectable on the node matching the current selection
            // gets selected.
            this.StartCoroutine(selectNodeInEventSystem(nodeSelectable));
          }
        }

        this.instances.Add(instance);
      }
    }

    private SubscriptionProvider getNodePrefab(CampaignNodeVisualData nodeVisualData)
    {
      string nodePrefabName = nodeVisualData.NodePrefab;
      // log an error if we don't have a node style
      if (string.IsNullOrEmpty(nodePrefabName))
      {
        Debug.LogWarningFormat("Node {0} doesn't have a valid node style attribute.", nodeVisualData.GetOne<NodeData>().Node);

        // An empty name falls back to the default prefab, which may itself be null.
        return this.getDefaultNodePrefab();
      }

      // find the probably named prefab for this chapter
      var prefabs = Resources.LoadAll<SubscriptionProvider>(Path.Combine(PrefabFolder, nodePrefabName));

      if (prefabs.Length == 0)
      {
        Debug.LogWarningFormat("Couldn't find a node prefab for node {0} by name {1}", nodeVisualData.GetOne<NodeData>().Node, nodePrefabName);
        return this.getDefaultNodePrefab();
      }

      if (prefabs.Length > 1)
      {
        Debug.LogWarningFormat("Found more than one node prefab for node {0} by name {1}", nodeVisualData.GetOne<NodeData>().Node, nodePrefabName);
      }

      return prefabs.First();
    }

    private SubscriptionProvider getDefaultNodePrefab()
    {
      if (this.defaultNodePrefab == null)
      {
        Debug.LogErrorFormat("Missing serialized object on {0} on object {1}", this.GetType().Name, this.gameObject.name);

        return null;
      }

      return this.defaultNodePrefab;
    }

    #endregion

    #region Can't yet

    private static IEnumerator selectNodeInEventSystem(Selectable nodeSelectable)
    {
      // Yields one frame so the selection happens after the rebuild has finished.
      yield return null;
      EventSystem.current.SelectIfAllowed(nodeSelectable);
    }

    #endregion
  }
}
