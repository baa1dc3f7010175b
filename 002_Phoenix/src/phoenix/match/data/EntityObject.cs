/*
 * Binds a scene object to one named match entity. It waits a frame at a time for the match's
 * animation entities, then gives that entity's composition to the attached SubscriptionProvider.
 */
using System.Collections;
using UnityEngine;

namespace phoenix.match.data
{
  using solnerex.core.match;
  using phoenix.utils;

  [RequireComponent(typeof(SubscriptionProvider))]
  public class EntityObject : MonoBehaviour
  {
    public EntityNames entityName;

    IEnumerator Start()
    {
      var provider = GetComponent<SubscriptionProvider>();

      var match = phoenix.data.CurrentMatch.Find();
      
      while (match.AnimationEntities == null)
      {
        Debug.LogWarning("Waiting for match entities.");
        yield return null;
      }

      var entity = entityName.ToEntity();
      // If the name resolves to no entity, the provider keeps its existing data.
      if (entity != null)
      {
        provider.Data = entity.Composition;
      }
    }
  }
}
