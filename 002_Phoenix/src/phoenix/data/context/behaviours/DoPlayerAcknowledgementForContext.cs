/*
 * Sets Acknowledged on the PlayerAcknowledgementState of a named context object. Commands such as
 * PresentAvatarChoice poll this flag before continuing.
 */
using phoenix.command;
using UnityEngine;

namespace phoenix.data.context.behaviours
{
    public class DoPlayerAcknowledgementForContext : MonoBehaviour
    {
        [SerializeField]
        private string contextName = string.Empty;

        private void Start()
        {

        }

        public void DoPlayerAcknowledgement()
        {
            var contextObj = ContextObjectUtil.GetContextObject(contextName);
            // A missing context or a missing PlayerAcknowledgementState logs an error and changes
            // nothing; it does not throw.
            if (contextObj != null)
            {
                var playerSelection = contextObj.GetOne<PlayerAcknowledgementState>();
                if (playerSelection != null)
                {
                    playerSelection.Acknowledged = true;
                }
                else
                {
                    Debug.LogErrorFormat("{0} expected the ContextObject {1} to have a PlayerAcknowledgementState component, but none was present!", this, contextObj);
                }
            }
            else
            {
                Debug.LogErrorFormat("{0} was flagged for ContextName {1} but no ContextObject for this was present!", this, contextName);
            }
        }
    }
}
