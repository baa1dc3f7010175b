/*
 * Shows a highlight object while the attached Selectable is selected and hides it when deselected.
 * Awake hides the highlight at start. If no highlight is assigned, the script logs a warning and
 * destroys itself rather than keep running without one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace phoenix
{
  [RequireComponent(typeof(Selectable))]
  public class SelectedCard : MonoBehaviour, ISelectHandler, IDeselectHandler
  {
    // Include the highlight in case it doesn't use the same name.
    public GameObject Highlight;

    private void Awake()
    {
      if (Highlight == null)
      {
        Debug.LogWarningFormat("No highlight found on {0}, destroying script.", name);
        Destroy(this);
      }
      else
      {
        Highlight.SetActive(false);
      }
    }

    public void OnSelect(BaseEventData eventData)
    {
      Highlight.SetActive(true);
    }

    public void OnDeselect(BaseEventData data)
    {
      Highlight.SetActive(false);
    }

  }
}
