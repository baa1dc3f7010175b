using UnityEngine;

namespace solnerex.core.input.compositeModule.inputDetection
{
    /// Runs a function for an input (an axis or button named inputId) every frame it is active, whatever is selected.
    public abstract class RegisterGlobalInputFunction : MonoBehaviour
    {
        [SerializeField]
        protected string inputId;

        protected virtual void Start()
        {
        }

        void Update()
        {
            executeFunction();
        }

        protected abstract void executeFunction();
    }
}
