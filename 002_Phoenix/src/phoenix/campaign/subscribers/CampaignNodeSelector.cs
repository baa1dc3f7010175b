/*
 * Campaign node button for one color. On each redraw it shows a complete marker and disables the
 * button when every node of that color is complete. It shows a selected marker when the current
 * lane color matches. SelectNode stores the color in preferences.
 */
using UnityEngine;
using solnerex.core.data;
using solnerex.core.ui.subscribers;
using solnerex.core.ui.views;
using System;
using System.Linq;
using solnerex.core.settings.serverSettings.definitions;
using Colors = phoenix.enums.Colors;
// ReSharper disable PossibleMultipleEnumeration

namespace phoenix.campaign.subscribers
{
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    class CampaignNodeSelector : VersionedView<CampaignProvider>
    {
        [SerializeField] Colors nodeColor = Colors.Fire;
    	[SerializeField] GameObject completeObj = null;
        [SerializeField] GameObject selectedObj = null;

        private IntServerSettingDefinition selectedColorPref;

        protected override void Start()
        {
            base.Start();
            // Throws when no CampaignProvider exists. dirtyUpdate reads Model, so it relies on
            // this assignment.
            this.Model = solnerex.core.Finder.FindOrThrow<CampaignProvider>();
            selectedColorPref = phoenix.preferences.Prefs.Instance.SelectedCampaignNode;
        }

        protected override void dirtyUpdate()
        {
            var nodes = this.Model.GetNodesOfColor(nodeColor);
            // True when no node of this color is unfinished, which also holds when the color has
            // no nodes at all. For example, three nodes with two complete gives false, and the
            // button stays clickable.
            bool isComplete = !nodes.Any(node => !(node.Status == enums.OpponentStatus.Complete));
            completeObj.gameObject.SetActive(isComplete);
            GetComponent<UnityEngine.UI.Button>().interactable = !isComplete;

            var laneColor = this.Model.CurrentLaneColor();
            // CurrentLaneColor may return null, and then this node does not show as selected.
            bool isSelected = laneColor != null && laneColor.Value == nodeColor;
            selectedObj.gameObject.SetActive(isSelected);
        }

        protected override ulong currentModelVersion
        {
            // Adding the preference version means a change to the selected node setting also
            // changes this view's model version, not only a change in the provider.
            get { return base.currentModelVersion + this.selectedColorPref.Version; }
        }

        // called from UI button
        public  void SelectNode()
        {
            // The color is stored as its int value.
            this.selectedColorPref.Set((int)nodeColor);
            phoenix.preferences.Prefs.Instance.SelectedCampaignNode.Set((int)nodeColor);
        }
    }
}
