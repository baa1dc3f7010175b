/*
 * Drives an Animator integer with the position of the selected node within the selected color
 * lane. It also marks only that node's renderer as the active MOZ selector. The version adds the
 * nodes data's version to the SelectedData version, so a change to either one triggers
 * dirtyUpdate. SelectedData is looked up again whenever the model changes.
 */
using System.Collections.Generic;
using UnityEngine;
using phoenix.UI.MOZ;
using solnerex.core.data;

namespace phoenix.campaign
{
	internal sealed class AnimateCampaignSelectedIndex : VersionedSubscriber<CampaignNodesData> 
    {
        private SelectedData selectedData;
        public string ParameterName = "SelectedIndex";
        private InstantiateCampaignNodes nodeRenderers;

        protected override ulong version
        {
            get { return base.version + selectedData.Version; }
        }
		
        protected override void start()
        {
            base.start();
            nodeRenderers = GetComponent<InstantiateCampaignNodes>();
        }
        
        protected override void modelChanged()
        {
            base.modelChanged();
            selectedData = model.Composition.GetOne<SelectedData>();
        }
        
        protected override void dirtyUpdate()
        {          
            var animator = GetComponent<Animator>();
			List<solnerex.core.data.composition.DataComposition> nodes = model.Nodes[model.SelectedNodesColor];
            // Stays -1 when nothing is selected or the selected node is not in this lane; in that
            // case every mozSelector is switched off.
            int selectedIndex = -1;
            if (selectedData != null)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    if (nodes[i] == selectedData.Selected)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
            }
            animator.SetInteger(ParameterName, selectedIndex);
            
            // Renderers are matched to nodes by list index, so the renderer order has to follow
            // the lane's node order.
            for (int i = 0; i < nodeRenderers.Renderers.Count; i++)
            {
                var mozSelector = nodeRenderers.Renderers[i].GetComponent<AutomatedMozSelector>();
                if (mozSelector != null)
                {
                    mozSelector.mozActive = (i == selectedIndex);
                }                
            }
        }        
    }
}
