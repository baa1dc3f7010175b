/*
 * Shows a win pip when the chosen player's recorded win count reaches this pip's round number.
 */
using phoenix.data;
using solnerex.core.account;
using solnerex.core.data.composition;
using UnityEngine;


namespace phoenix.match.sidedeck
{
    internal sealed class WinPipRenderer : VersionedSubscriber<WinLossData>
    {
        [SerializeField]
        private bool player1 = false;

        [SerializeField]
        private GameObject pipToToggle;

        [SerializeField, Range(1, 2)]
        private int round = 1; // 1 based not 0 based would make designers mad

        protected override void dirtyUpdate()
        {
            CurrentMatch cm = CurrentMatch.Find();
            AccountID player = (player1) ? cm.Player1AccountID : cm.Player2AccountID;
            int wins;
            // A player missing from the map leaves wins at 0, so no pip shows.
            model.WinnerMap.TryGetValue(player, out wins);
            bool hasWon = wins >= this.round;
            pipToToggle.SetActive(hasWon);                        
        }
    }
}
