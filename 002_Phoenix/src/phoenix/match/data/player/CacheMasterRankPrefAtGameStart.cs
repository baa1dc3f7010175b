/*
 * When league status changes and the player's league for that mode is Master, fetches the current
 * rank and stores it in the constructed or draft rank preference. A preference is overwritten when
 * the cache flag is on or when the stored value still equals the default.
 */
using System.Collections;
using solnerex.core;
using phoenix.data.league;
using phoenix.enums;
using phoenix.leaderboards.commands;
using phoenix.preferences;

namespace phoenix.match.data.player {
  public class CacheMasterRankPrefAtGameStart : Subscriber<LeagueStatusData> {

    protected override void modelChanged() {
      base.modelChanged();

      var shouldCacheThisMatch = Prefs.Instance.ShouldCacheMastersRankAtMatchStart;
      var constructedPref = Prefs.Instance.MasterConstructedRankAtMatchStart;
      var draftPref = Prefs.Instance.MasterDraftRankAtMatchStart;

      var leagueProvider = Finder.FindOrThrow<LeagueProvider>();
      // Any mode other than Constructed reads the draft league entry.
      var leagueData = model.League == PhoenixLeagues.Constructed ? leagueProvider.ConstructedLeague : leagueProvider.DraftLeague;

      if( leagueData.League == League.Master ) {
        var shouldOverrideCachedConstructedValue = model.League == PhoenixLeagues.Constructed && (shouldCacheThisMatch || constructedPref == Prefs.Instance.MasterConstructedRankAtMatchStart.Default);
        var shouldOverrideCachedDraftValue = model.League == PhoenixLeagues.Draft && (shouldCacheThisMatch || draftPref == Prefs.Instance.MasterConstructedRankAtMatchStart.Default);

        // At most one branch runs, since each requires a different model.League.
        if( shouldOverrideCachedConstructedValue ) {
          StartCoroutine( setRankPref( constructedPref ) );
        }
        if( shouldOverrideCachedDraftValue ) {
          StartCoroutine( setRankPref( draftPref ) );
        }
      }
    }

    /// <summary>
    /// Runs GetUserLeagueRank to completion, then writes its Rank into the given preference.
    /// </summary>
    IEnumerator setRankPref( solnerex.core.settings.playerPrefs.definitions.IntPrefDefinition prefToSet ) {
      var getCurrentRank = new GetUserLeagueRank( model.League );
      while( getCurrentRank.MoveNext() ) {
        yield return getCurrentRank.Current;
      }
      prefToSet.Set( getCurrentRank.Rank );

    }
  }
}
