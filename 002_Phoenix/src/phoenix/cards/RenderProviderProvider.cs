/*
 * Lets code reach the RenderProvider on the same GameObject through a scene lookup; Find throws if
 * none exists, and Provider is null until Awake has run.
 */
using UnityEngine;

using solnerex.core;
using solnerex.core.rendererManagement;

namespace phoenix.cards
{
  // Provides access to to a RenderProvider.
  [RequireComponent(typeof(RenderProvider))]
  internal class RenderProviderProvider : MonoBehaviour
  {
    private RenderProvider provider;

    public static RenderProviderProvider Find()
    {
      var result = Finder.FindOrThrow<RenderProviderProvider>();
      return result;
    }

    private void Awake()
    {
      provider = GetComponent<RenderProvider>();
    }

    public RenderProvider Provider
    {
      get { return provider; }
    }
  }
}
