/*
 * Combines base strength and a bonus attribute into one card strength view, with a version adding
 * both attributes to the base version.
 */
namespace phoenix.data.Cards
{
  using solnerex.core.attributes;
  using solnerex.core.data.composition;

  public class StrengthData : VersionedDataComponent
  {
    public StrengthData(
      IAttribute<int?> strength,
      IAttribute<int?> strengthBonus
    ) {
      this.strength = strength;
      this.strengthBonus = strengthBonus;
    }

    public int? Strength {
      get {
        // Opposite order to HealthData: base strength wins when set, so strength 3 with bonus 5
        // gives 3, and a null strength gives 5.
        return strength.Value ?? strengthBonus.Value;
      }
    }

    public bool HasStrengthBonus {
      get { return strengthBonus.Value != null; }
    }

    public AttributeColorer.State ModifiedState {
      get {
        // Same order as Strength: the state comes from whichever attribute supplies the shown
        // value.
        if (strength.Value != null) {
          return solnerex.core.attributes.AttributeColorer.GetState(strength);
        }
        else if (strengthBonus.Value != null) {
          return solnerex.core.attributes.AttributeColorer.GetState(strengthBonus);
        } else {
          return solnerex.core.attributes.AttributeColorer.State.NotModified;
        }
      }
    }

    override public ulong Version {
      get {
        return base.Version + strength.Version + strengthBonus.Version;
      }
    }

    override public string ToString() {
      return string.Format(
        "StrengthData: {0}",
        Strength == null ? "No Value" : Strength.Value.ToString()
      );
    }

    IAttribute<int?> strength;
    IAttribute<int?> strengthBonus;
  }

}
