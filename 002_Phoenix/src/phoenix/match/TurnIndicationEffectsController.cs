using UnityEngine;

namespace phoenix.match
{
    /// Shows whose turn it is on the playmat: the local player's turn effects, or the opponent's.
    public class TurnIndicationEffectsController : MonoBehaviour
    {
        [SerializeField]
        private GameObject Player1TurnEffects;

        [SerializeField]
        private GameObject Player2TurnEffects;

        public void TogglePlayerTurnEffects(bool isPlayer1Turn)
        {
            if (Player1TurnEffects != null) Player1TurnEffects.SetActive(isPlayer1Turn);
            if (Player2TurnEffects != null) Player2TurnEffects.SetActive(!isPlayer1Turn);
        }
    }
}
