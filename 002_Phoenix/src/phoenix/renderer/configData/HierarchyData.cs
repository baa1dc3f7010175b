/*
 * Renderer parent transform and collider flag; the deck editor resets them to null and false.
 */
namespace phoenix.renderer.configData
{
  using solnerex.core.data.composition;

  class HierarchyData : DataComponent
  {
    public UnityEngine.Transform Parent;
    public bool ColliderDisabled;
  }
}
