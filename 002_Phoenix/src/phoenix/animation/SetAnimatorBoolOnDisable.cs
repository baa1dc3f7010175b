/*
 * Writes the configured bool into the named Animator parameter each time this component is
 * disabled.
 */
using UnityEngine;

namespace phoenix.animation
{
    public class SetAnimatorBoolOnDisable : MonoBehaviour
    {
        [SerializeField]
        private bool ValueToSet;
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private string ParameterName = string.Empty;
	
        void OnDisable ()
        {		
            animator.SetBool(ParameterName, ValueToSet);	
        }
    }
}
