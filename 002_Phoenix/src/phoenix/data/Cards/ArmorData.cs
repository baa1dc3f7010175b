/*
 * Reads a card's nullable armor from one attribute. Value, modified state and version all come
 * from that attribute, and ToString prints No Value when armor is null.
 */
namespace phoenix.data.Cards
{
  using solnerex.core.attributes;
  using solnerex.core.archetypes;
  using solnerex.core.data.composition;

  public class ArmorData : DataComponent, IVersionedModel
  {
    public ArmorData(IAttribute<int?> armor) {
      this.armor = armor;
    }

    public int? Armor {
      get {
        return armor.Value;
      }
    }

    public AttributeColorer.State ArmorModifiedState {
      get {
        return AttributeColorer.GetState(armor);
      }
    }

    public ulong Version {
      get {
        return armor.Version;
      }
    }

    override public string ToString() {
      return string.Format(
        "ArmorData: {0}",
        Armor == null ? "No Value" : Armor.Value.ToString()
      );
    }

    IAttribute<int?> armor;
  }

}
