using UnityEngine;

namespace solnerex.core.animation
{
    /// Drives one bool parameter of an Animator: sets it, or flips it from its current value.
    public class ToggleParameterBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Animator animator;

        [SerializeField]
        private string parameterName;

        private Animator target
        {
            get { return animator != null ? animator : (animator = GetComponent<Animator>()); }
        }

        public void Toggle()
        {
            SetParameter(!target.GetBool(parameterName));
        }

        public void SetParameter(bool value)
        {
            target.SetBool(parameterName, value);
        }
    }
}
