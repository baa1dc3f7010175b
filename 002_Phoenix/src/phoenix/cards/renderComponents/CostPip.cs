/*
 * Shows one mana color on a cost pip by swapping the mesh filter's shared mesh whenever the list
 * item's data changes.
 */
using UnityEngine;

using solnerex.core.layout.itemlist;

using phoenix.enums;

// A renderer for a cost pip on a card.
namespace phoenix.cards.renderComponents
{
  internal class CostPip : MonoListItem
  {
    [SerializeField] private MeshFilter meshFilter;
    public Mesh FireMesh;
    public Mesh LightMesh;
    public Mesh NatureMesh;
    public Mesh ShadowMesh;
    public Mesh StormMesh;
    public Mesh Colorless;

    protected override void dataChanged()
    {
      base.dataChanged();

      var mesh = default(Mesh);
      // Data is read as a Colors value: Justice uses the light mesh, Primal the storm mesh and
      // Time the nature mesh, while any value not listed gets the Colorless mesh.
      switch ((Colors)Data)
      {
        case Colors.Justice:
          mesh = LightMesh;
          break;
        case Colors.Primal:
          mesh = StormMesh;
          break;
        case Colors.Time:
          mesh = NatureMesh;
          break;
        case Colors.Fire:
          mesh = FireMesh;
          break;
        case Colors.Shadow:
          mesh = ShadowMesh;
          break;
        default:
          mesh = Colorless;
          break;
      }
      meshFilter.sharedMesh = mesh;
    }
  }
}
