/*
 * Exposes a product's color list from an attribute; its version adds the attribute's version to
 * its own, so color changes register as component changes.
 */
namespace phoenix.commerce
{
  using solnerex.core.attributes;
  using solnerex.core.data.composition;
  using System.Collections.Generic;

  using phoenix.enums;

  public class ProductColorData : VersionedDataComponent
  {
    private IAttribute<Colors[]> colors;

    public ProductColorData
      (IAttribute<Colors[]> colorList)
    {
      colors = colorList;
    }

    public IList<Colors> ColorList {
      get { return colors.Value; }
    }

    public override ulong Version {
      get {
        return base.Version + colors.Version;
      }
    }
  }
}
