/*
 * Shows a deck's color icons. On each model version change it destroys every child object, then
 * creates a copy of the full icon for each color in the model and of the partial icon for each
 * partial color. Each copy is parented to this object. Awake maps the five colors to the inspector
 * icons, and dirtyUpdate relies on those maps.
 */
using System.Collections.Generic;
using phoenix.enums;
using UnityEngine;

namespace phoenix.data.DeckEditor
{
  public sealed class DeckTypeIconRenderer : VersionedSubscriber<DeckColorsData>
  {
    #region Inspector Data Members

    [SerializeField]
    private GameObject justiceIcon;
    [SerializeField]
    private GameObject primalIcon;
    [SerializeField]
    private GameObject timeIcon;
    [SerializeField]
    private GameObject fireIcon;
    [SerializeField]
    private GameObject shadowIcon;

    [SerializeField]
    private GameObject partialJusticeIcon;
    [SerializeField]
    private GameObject partialPrimalIcon;
    [SerializeField]
    private GameObject partialTimeIcon;
    [SerializeField]
    private GameObject partialFireIcon;
    [SerializeField]
    private GameObject partialShadowIcon;

    #endregion /Inspector Data Members

    #region Data Members

    /// <summary>
    /// Not read anywhere in this class; the icons come from the subscribed colors model.
    /// </summary>
    public deckbuilder.DeckInProgress Deck;

    /// <summary>
    /// Keys are compared with ColorsComparer.Default; looking up a color that Awake did not add
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Colors, GameObject> ColorsToRenderers = new Dictionary<Colors, GameObject>(ColorsComparer.Default);
    private Dictionary<Colors, GameObject> PartialColorsToRenderers = new Dictionary<Colors, GameObject>(ColorsComparer.Default);

    #endregion /Data Members

    #region Unity Methods

    private void Awake()
    {
      ColorsToRenderers.Add(Colors.Fire, fireIcon);
      ColorsToRenderers.Add(Colors.Justice, justiceIcon);
      ColorsToRenderers.Add(Colors.Time, timeIcon);
      ColorsToRenderers.Add(Colors.Primal, primalIcon);
      ColorsToRenderers.Add(Colors.Shadow, shadowIcon);

      PartialColorsToRenderers.Add(Colors.Fire, partialFireIcon);
      PartialColorsToRenderers.Add(Colors.Justice, partialJusticeIcon);
      PartialColorsToRenderers.Add(Colors.Time, partialTimeIcon);
      PartialColorsToRenderers.Add(Colors.Primal, partialPrimalIcon);
      PartialColorsToRenderers.Add(Colors.Shadow, partialShadowIcon);
    }

    protected override void dirtyUpdate()
    {
      // count is read once. Destroy takes effect at the end of the frame, so every child stays
      // reachable by index while the loop runs.
      for(int i = 0, count = transform.childCount; i < count; i++)
      {
        Object.Destroy(transform.GetChild(i).gameObject);
      }

      // Enumerating the model yields its full colors; for example, a deck with Fire and Time gets
      // two full icons.
      foreach (var c in model)
      {
        var go = (GameObject)Object.Instantiate(ColorsToRenderers[c]);
        // SetParent with one argument keeps the copy's world placement; the next call then adjusts
        // it relative to this object.
        go.transform.SetParent(this.transform);
        go.transform.ToIdentityTransform();
      }

      foreach (var c in model.PartialColors)
      {
        var go = (GameObject)Object.Instantiate(PartialColorsToRenderers[c]);
        go.transform.SetParent(this.transform);
        go.transform.ToIdentityTransform();
      }
    }

    #endregion /Unity Methods

  } // class
} // namespace
