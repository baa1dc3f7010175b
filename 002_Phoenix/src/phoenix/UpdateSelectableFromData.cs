/*
 * On each data version change, copies Interactable to the sibling Selectable. When AutoSelect is
 * set, it also asks the current EventSystem to select this object if allowed.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using solnerex.core.input.compositeModule;

namespace phoenix
{
  /// <summary>
  /// UpdateSelectableFromData subscriber.
  /// </summary>
  public class UpdateSelectableFromData : VersionedSubscriber<SelectableData>
  {
    protected override void dirtyUpdate()
    {
      var selectable = GetComponent<Selectable>();

      selectable.interactable = model.Interactable;
      if (model.AutoSelect)
      {
        EventSystem.current.SelectIfAllowed(gameObject);
      }
    }
  }
}
