/*
 * Sets an Animator bool to true when the node's availability equals the isAvailable setting;
 * setting isAvailable to false inverts the output.
 */
using phoenix.campaign.data;
using UnityEngine;

namespace phoenix.campaign
{
    public sealed class AnimateCurrentAvailableOpponent : VersionedSubscriber<IsAvailableData>
    {
        public string ParameterName = "CurrentEvent";
        [SerializeField] bool isAvailable = true;

		protected override void dirtyUpdate()
        {          
            var animator = GetComponent<Animator>();
            animator.SetBool(ParameterName, model.IsAvailable == isAvailable);         
        }
    }
}
