/*
 * Whenever the campaign nodes data changes, writes the number of nodes in the selected color lane
 * into an Animator integer parameter.
 */
using System;
using UnityEngine;

namespace phoenix.campaign
{
    internal sealed class AnimateCampaignListSize : VersionedSubscriber<CampaignNodesData>
    {
        public string ParameterName = "SelectedIndex";

        protected override void dirtyUpdate()
        {          
            var animator = GetComponent<Animator>();
            animator.SetInteger(ParameterName, model.Nodes[model.SelectedNodesColor].Count);         
        }        
    }
}
