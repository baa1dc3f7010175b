// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) EngineLoop.SendEnabled(this, value);
            }
        }

        /// <summary>
        /// Unlike the enabled setter, this skips EngineLoop.SendEnabled; Unity has no such member.
        /// </summary>
        internal void setEnabledSilently(bool value) { isEnabled = value; }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; } }
    }
}
