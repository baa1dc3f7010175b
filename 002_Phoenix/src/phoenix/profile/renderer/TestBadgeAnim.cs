/*
 * Test helper that builds a LeagueTier from inspector values and passes it to
 * RankUpDataProvider.RunAnimators. Awake destroys the GameObject this component sits on.
 */
using UnityEngine;

namespace phoenix.profile.renderer
{
    class TestBadgeAnim : MonoBehaviour
    {
        [SerializeField]
        RankUpDataProvider provider = null;

        [SerializeField]
        private enums.League league = enums.League.Bronze;

        [SerializeField]
        private int tierRank = 3;

        void Awake()
        {
            Destroy(gameObject);
        }

        public void DoThing()
        {
            string leagueString = league.ToString();
            // Builds the name string from league and tier, for example Bronze with 3 gives
            // "Bronze3", while tier 0 or below leaves just "Bronze".
            if(tierRank > 0)
            {
                leagueString += tierRank.ToString();
            }
            var tier = new phoenix.data.league.LeagueTier(new System.Tuple<string, int>(leagueString, tierRank));
            provider.RunAnimators(tier);
        }
    }
}
