/// <summary>
/// Granted reward holding a gold amount that cannot change after construction.
/// </summary>
public class GoldRewardGranted : GrantedReward
{
  public readonly int Amount;

  public GoldRewardGranted(int amount) {
    Amount = amount;
  }
}
