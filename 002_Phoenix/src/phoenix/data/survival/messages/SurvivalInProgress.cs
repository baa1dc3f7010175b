namespace phoenix.data.survival.messages
{
	/// A survival (gauntlet) run under way, as SurvivalModeStatus names it ("name"): its opponents and the player's deck.
	public class SurvivalInProgress : SurvivalStatus
	{
	}
}
