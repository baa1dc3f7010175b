/*
 * Rebuilds the cost pips whenever the cost data changes: old pips are destroyed and one pip is
 * made for each ManaCost entry.
 */
using System.Collections.Generic;

using UnityEngine;

using solnerex.core.layout.itemlist;

using phoenix.data.Cards;

namespace phoenix.cards.renderComponents
{
  internal sealed class CostPips : VersionedSubscriber<CardCostData>
  {
    [SerializeField] private MonoListItem pipPrefab;
    [SerializeField] private List<Transform> roots = new List<Transform>();

    private List<MonoListItem> instantiatedPips = new List<MonoListItem>();

    protected override void dirtyUpdate()
    {
      foreach (var item in instantiatedPips)
      {
        Destroy(item.gameObject);
      }

      instantiatedPips.Clear();

      for (var i = 0; i < Model.ManaCost.Count; i++)
      {
        // Pip i goes under roots[i], so roots needs at least as many entries as the cost has;
        // three costs need three roots.
        var instance = GameObjectUtil.Instantiate(pipPrefab, roots[i]);
        instance.Data = Model.ManaCost[i];
        instantiatedPips.Add(instance);
      }
    }
  }
}
