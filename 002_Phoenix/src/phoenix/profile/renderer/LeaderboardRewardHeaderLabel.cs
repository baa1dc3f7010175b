/*
 * Sets the attached Text to the localized rewards header for the leaderboard's current mode. The
 * mode's name is passed as the argument of the headerPrefix string.
 */
using phoenix.leaderboards.composition;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.profile.renderer
{
    [RequireComponent(typeof(Text))]
    public class LeaderboardRewardHeaderLabel : VersionedSubscriber<LeaderboardSceneData>
    {
        private const string constructedTabName = "Constructed";

        [SerializeField]
        private string headerPrefix = "leaderboard.rewardsfor.label";
        
        protected override void dirtyUpdate()
        {
            // Only the exact tab name "Constructed" selects Constructed; every other tab means
            // Draft.
            PhoenixLeagues mode = model.Tab == constructedTabName ? PhoenixLeagues.Constructed : PhoenixLeagues.Draft;
            // Builds the lookup key from the mode's enum name, for example "league.Draft".
            string modeName = L.LT(string.Format("league.{0}", mode.ToString()));
            var label = GetComponent<Text>();
            label.text = L.LT(headerPrefix, modeName);
        }
    }
}
