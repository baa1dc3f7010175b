/*
 * Per-league score record parsed from JSON, with placement status derived from the games still to
 * play and a rank-up check that compares the tiers for the old and new scores.
 */
namespace phoenix.data.league.messages
{
using solnerex.core;
using JsonFx.Json;
using System;

public class LeagueInfo
{
	[JsonName("newScore")] public float NewScore;
	[JsonName("oldScore")] public float PreviousScore;
	[JsonName("gamesPlayed")] public int GamesPlayed;
	[JsonName("gamesToPlay")] public int GamesToPlay;
	[JsonName("justCompletedPlacement")] public bool JustCompletedPlacement;

	public bool IsInPlacement { get { return GamesToPlay > 0; } }

	public bool HasRankedUp(PhoenixLeagues league)
	{
		//If the player has just slid over from pre-season to the new season (i.e.- they are on their first game this season), the player has ranked up
		if(JustCompletedPlacement)
		{
			return true;
		}
		// Throws if no LeagueProvider exists.
		LeagueProvider leaguesProvider = Finder.FindOrThrow<LeagueProvider>();
		bool hasRankedUp = false;
		switch (league)
		{
			case PhoenixLeagues.Draft:
				// Ranking up means the new score's tier has a strictly higher Score. For example,
				// tiers at 400 and 500 with scores of 450 and then 520 give true, while a drop or
				// staying in the same tier gives false.
				hasRankedUp = (leaguesProvider.DraftTiers.TierForScore(PreviousScore).Score < leaguesProvider.DraftTiers.TierForScore(NewScore).Score);
				break;
			case PhoenixLeagues.Forge:
				hasRankedUp = (leaguesProvider.ForgeTiers.TierForScore(PreviousScore).Score < leaguesProvider.ForgeTiers.TierForScore(NewScore).Score);
				break;
			case PhoenixLeagues.Gauntlet:
				hasRankedUp = (leaguesProvider.GauntletTiers.TierForScore(PreviousScore).Score < leaguesProvider.GauntletTiers.TierForScore(NewScore).Score);
				break;
			default:
				// Any other league value uses the constructed tier table.
				hasRankedUp = (leaguesProvider.ConstructedTiers.TierForScore(PreviousScore).Score < leaguesProvider.ConstructedTiers.TierForScore(NewScore).Score);
				break;
		}
		return hasRankedUp;
	}

	public override string ToString()
	{
		return string.Format("[LeagueInfo NewScore {0}, PreviousScore {1}, GamesPlayed = {2}, GamesToPlay = {3}, Type = {4}]", NewScore, PreviousScore, GamesPlayed, GamesToPlay, GetType().Name);
	}
}
}
