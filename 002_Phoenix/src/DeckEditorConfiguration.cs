/*
 * Lends out visibility configurations for the deck editor and takes them back in bulk.
 * GetConfiguration dequeues a pooled config when one exists and otherwise builds a new one inside
 * a DataComposition with its sibling components; either way it records the config as leased.
 * PrimeConfigurations resets every leased config and requeues it, so configs handed out earlier
 * must not be held past that call.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;
using phoenix.renderer.configData;
using phoenix;

/// <summary>
/// Deck editor configuration.
/// Handles the logic of pooling and unpooling DataCompositions as needed
/// </summary>
public class DeckEditorConfiguration : MonoBehaviour, IConfigurationFactory
{
  Queue<VisibilityConfiguration> pooledConfigurations
    = new Queue<VisibilityConfiguration>();

  List<VisibilityConfiguration> leasedConfigurations
    = new List<VisibilityConfiguration>();

  public VisibilityConfiguration GetConfiguration() {
    VisibilityConfiguration config;
    // FIFO order: the config requeued earliest is lent out first.
    if (pooledConfigurations.Count > 0) {
      config = pooledConfigurations.Dequeue();
    } else {
      config = new VisibilityConfiguration();
      var dataComp = new DataComposition(new DataComponent[] {
        config,
        new phoenix.data.Cards.CardDisplayModeData(),
        new HierarchyData(),
        new MOZConfig(),
        new SelectableData(),
        new GrayConfig()
      });
    }
    leasedConfigurations.Add(config);
    return config;
  }

  /// <summary>
  /// Only hierarchy, MOZ, gray and selectable data are reset; the card display mode keeps whatever
  /// value its last user set.
  /// </summary>
  void resetConfiguration(VisibilityConfiguration config) {
    var hierConfig = config.GetOne<HierarchyData>();
    hierConfig.Parent = null;
    hierConfig.ColliderDisabled = false;

    var mozConfig = config.GetOne<MOZConfig>();
    mozConfig.Type = MOZType.None;
    mozConfig.Position = MOZPosition.PreferRight;
    config.GetOne<GrayConfig>().Gray = 0.0f;

    SelectableData selectableData = config.GetOne<SelectableData>();
    selectableData.Interactable = true;
    selectableData.AutoSelect = false;
  }

  public void PrimeConfigurations() {
    foreach (var config in leasedConfigurations) {
      resetConfiguration(config);
      pooledConfigurations.Enqueue(config);
    }
    leasedConfigurations.Clear();
  }
}
