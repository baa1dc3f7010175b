/*
 * Commit commits the pending commerce data when a model is bound and does nothing otherwise.
 * SellPriceInfo maps an archetype's sell quantity and cost to JSON field names.
 */
using UnityEngine;
using JsonFx.Json;
using solnerex.core.archetypes;

namespace phoenix.commerce
{
  /// <summary>
  /// CommitCommerce subscriber.
  /// </summary>
  public sealed class CommitCommerce : Subscriber<PendingCommerceData>
  {
    public void Commit()
    {
      if (model != null)
      {
        model.Commit();
      }
    }

  }

  public class SellPriceInfo
  {
    [JsonName("archetypeID")]
    public ArchetypeID ArchetypeID;

    [JsonName("quantity")]
    public int Quantity;

    [JsonName("cost")]
    public int Cost;
  }
}
