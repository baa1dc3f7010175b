/*
 * Shows or hides both players' power UI each frame from the playmat's nullable
 * DontShowPowerInfluence attribute. The attribute is found once in Start through the MatchQueues
 * selection timeline.
 */
using solnerex.core;
using solnerex.core.attributes;
using phoenix.attributes;
using phoenix.match;
using UnityEngine;

namespace phoenix.UI
{
    public class SetPlaymatPowerUIVisibility : MonoBehaviour
    {
        [SerializeField]
        private GameObject playerOneUI, playerTwoUI;

        private IAttribute<bool?> playmatHidePowerAttribute;

        void Start()
        {
            this.playmatHidePowerAttribute = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities.Playmat
                .GetAttribute<bool?>(PhoenixAttributes.DontShowPowerInfluence);
        }

        void Update()
        {
            // The lifted negation keeps null as null, and ?? turns that into true. So null shows
            // the UI, true hides it and false shows it.
            bool wantsActive = !playmatHidePowerAttribute.Value ?? true;
            // SetActive is called only when the state differs, and either object may be
            // unassigned.
            if (this.playerOneUI != null && this.playerOneUI.activeSelf != wantsActive)
            {
                this.playerOneUI.SetActive(wantsActive);
            }

            if (this.playerTwoUI != null && this.playerTwoUI.activeSelf != wantsActive)
            {
                this.playerTwoUI.SetActive(wantsActive);
            }
        }
    }
}
