/*
 * Applies one fixed frame texture to the CardFrameMaterial whose MaterialIndex matches. Awake
 * finds that material and Start uses it, so a matching material is required, as Start does not
 * check for it.
 */
using UnityEngine;

namespace phoenix.cards.renderComponents
{
  [RequireComponent(typeof(CardFrameMaterial))]
  internal class FixedFrameRenderer : MonoBehaviour
  {
    private CardFrameMaterial frame;
    [SerializeField] private int MaterialIndex;
    [SerializeField] private Texture frameTexture;

    private void Awake()
    {
      var frames = GetComponents<CardFrameMaterial>();

      foreach (var f in frames)
      {
        if (f.MaterialIndex == MaterialIndex)
        {
          frame = f;
          break;
        }
      }
    }

    private void Start()
    {
      frame.SetFrameTexture(frameTexture);
    }
  }
}
