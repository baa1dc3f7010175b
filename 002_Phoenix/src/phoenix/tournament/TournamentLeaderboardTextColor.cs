/*
 * Colors a leaderboard row's Text with one color for the player's own entry and another for all
 * other entries.
 */
using phoenix.commerce.renderers;
using phoenix.data.basic;
using phoenix.tournament.data;
using phoenix.ui;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament
{
    [RequireComponent(typeof(Text))]
    class TournamentLeaderboardTextColor : MonoBehaviour
    {
        private Text leaderboardText;

        [SerializeField]
        private Color colorIsPlayer = Color.white;
        [SerializeField]
        private Color colorDefault = Color.white;

        public void UpdateTextColor(bool isPlayer)
        {
            // The Text is fetched on the first call and cached, since UpdateTextColor can be
            // called before this object's Awake or Start.
            if (leaderboardText == null)
                leaderboardText = GetComponent<Text>();

            // Both colors default to white, so rows look the same until they are set in the
            // inspector.
            if (isPlayer)
                leaderboardText.color = colorIsPlayer;
            else
                leaderboardText.color = colorDefault;
        }
    }
}
