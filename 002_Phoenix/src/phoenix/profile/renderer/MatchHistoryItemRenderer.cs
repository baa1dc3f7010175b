/*
 * Fills one match history row whenever its model changes: opponent name, mode label, and which of
 * the win and loss objects is active.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.localization;
using UnityEngine;
using UnityEngine.UI;

using solnerex.core.session;
using phoenix.profile.data;

namespace phoenix.profile.renderer
{
    class MatchHistoryItemRenderer : Subscriber<MatchHistoryData>
    {
        [SerializeField]
        private Text opponentName;

        [SerializeField]
        private Text modeLabel;
        
        [SerializeField]
        private GameObject win;

        [SerializeField]
        private GameObject loss;

        protected override void modelChanged()
        {
            base.modelChanged();
            // The opponent text is the raw localization key when IsAIOpponent is true, and the
            // string form of the opponent name otherwise.
            opponentName.text = model.IsAIOpponent ? model.OpponentName.Key : model.OpponentName.ToString();
            modeLabel.text = (string)model.MatchType;
            // Exactly one of win and loss is active, based on Victorious.
            win.gameObject.SetActive(model.Victorious);
            loss.gameObject.SetActive(!model.Victorious);
        }
    }
}
