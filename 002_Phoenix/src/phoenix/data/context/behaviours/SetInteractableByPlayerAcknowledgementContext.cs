/*
 * Each frame, sets the Selectable's interactable state from the PlayerAcknowledgementState of a
 * named context object. The state is left unchanged while that context does not exist.
 */
using phoenix.command;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.context.behaviours
{
    [RequireComponent(typeof (Selectable))]
    public class SetInteractableByPlayerAcknowledgementContext : MonoBehaviour
    {
        [SerializeField]
        private bool interactableWhileAcknowledged;
        [SerializeField]
        private string contextName = string.Empty;

        public Selectable Selectable { get { return GetComponent<Selectable>(); } }

        private void Start()
        {

        }

        private void Update()
        {
            var contextObj = ContextObjectUtil.GetContextObject(contextName);
            if (contextObj == null)
            {
                return;
            }
            var playerSelection = contextObj.GetOne<PlayerAcknowledgementState>();
            // With interactableWhileAcknowledged false, the control stays usable until
            // acknowledgement and is disabled afterwards.
            var interactable = interactableWhileAcknowledged ? playerSelection.Acknowledged : !playerSelection.Acknowledged;
            Selectable.interactable = interactable;
        }
    }
}
