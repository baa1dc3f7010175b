/*
 * Combines base health and a bonus attribute into one card health view, with a version summed from
 * both so a change in either counts.
 */
namespace phoenix.data.Cards
{
  using solnerex.core.attributes;
  using solnerex.core.data.composition;

  public class HealthData : DataComponent, IVersionedModel
  {
    public HealthData(
      IAttribute<int?> health,
      IAttribute<int?> healthBonus
    ) {
      this.health = health;
      this.healthBonus = healthBonus;
    }

    public int ? Health {
      get {
        // The bonus wins when set: health 5 with bonus 7 gives 7, and with no bonus gives 5.
        return healthBonus.Value ?? health.Value;
      }
    }

    public int ? MaxHealth {
      get { return health.OriginalValue; }
    }

    public bool HasHealthBonus {
      get { return healthBonus.Value != null; }
    }

    public AttributeColorer.State ModifiedState {
      get {
        // Base health is checked first, so when both are set the color state comes from health
        // even though Health shows the bonus.
        if (health.Value != null) {
          return solnerex.core.attributes.AttributeColorer.GetState(health);
        }
        else if (healthBonus.Value != null) {
          return solnerex.core.attributes.AttributeColorer.GetState(healthBonus);
        } else {
          return solnerex.core.attributes.AttributeColorer.State.NotModified;
        }
      }
    }

    public ulong Version {
      get {
        return health.Version + healthBonus.Version;
      }
    }

    override public string ToString() {
      return string.Format(
        "HealthData: {0}",
        Health == null ? "No Value" : Health.Value.ToString()
      );
    }

    IAttribute<int?> health;
    IAttribute<int?> healthBonus;
  }

}
