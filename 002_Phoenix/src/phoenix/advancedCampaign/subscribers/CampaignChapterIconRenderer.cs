using System.IO;
using System.Linq;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.data;
using phoenix.campaign;
using UnityEngine;

namespace phoenix.advancedCampaign.subscribers
{
  /// <summary>
  /// Subscribes to SelectedData and renders wing icon based off selected node or chapter
  /// </summary>
  public class CampaignChapterIconRenderer : VersionedSubscriber<SelectedData>
  {
    #region MemberData

    [SerializeField]
    private string PrefabFolder = "CampaignImages/WingedChapterPrefabs/";

    private string currentPrefabName = string.Empty;
    private GameObject instance;

    #endregion

    #region Framework

    protected override void dirtyUpdate()
    {      
      // first priority: selected node
      DataComposition iconNode = this.Model.Selected;

      // otherwise: last node of the selected chapter
      if (iconNode == null)
      {
        int chapterIndex = this.Model.GetOne<SelectedData<int>>().Selected;
        var campaignNodeData = this.Model.GetOne<AdvancedCampaignNodeData>();
        // Last() throws if the chapter has no nodes, so every chapter must contain at least one
        // node.
        iconNode = campaignNodeData.GetNodesForChapter(chapterIndex).Last();
      }

      string prefabName = iconNode != null ? iconNode.GetOne<CampaignNodeVisualData>().ChapterIconPrefab : string.Empty;

      // don't instantiate the prefab if the name is the same (icon is already loaded)
      if (prefabName == currentPrefabName)
        return;

      // The name is stored before loading, so a missing prefab is not searched for again on every
      // update.
      currentPrefabName = prefabName;

      // destroy current instance if it exists
      if (this.instance != null)
      {
        // The old icon is removed at once, so it never sits beside the new child this frame.
        DestroyImmediate(this.instance.gameObject);
        this.instance = null;
      }

      // Empty prefab name indicates there is no icon to load
      if (string.IsNullOrEmpty(prefabName))
        return;

      // locate the prefab 
      GameObject[] prefabs = Resources.LoadAll<GameObject>(Path.Combine(PrefabFolder, prefabName));

      if (prefabs.Length == 0)
      {
        Debug.LogWarningFormat("Couldn't find a wing icon prefab for node {0} by name {1}", iconNode.GetOne<NodeData>().Node, prefabName);
        return;
      }

      if (prefabs.Length > 1)
      {
        Debug.LogWarningFormat("Found more than one wing icon prefab for node {0} by name {1}", iconNode.GetOne<NodeData>().Node, prefabName);
      }

      // instantiate a new instance of the prefab
      this.instance = Object.Instantiate(prefabs.First());
      // Passing false keeps the prefab's local position, rotation and scale under the new parent.
      this.instance.transform.SetParent(this.transform, false);
    }

    #endregion
  }
}
