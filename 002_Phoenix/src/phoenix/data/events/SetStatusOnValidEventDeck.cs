/*
 * Subscriber on event avatar data that, on each dirty update while active in the hierarchy, shows
 * or hides every listed object according to whether the player's deck is valid. The two serialized
 * flags give the active value for each case.
 */
using solnerex.core.session;
using UnityEngine;

namespace phoenix.data.events
{
    public class SetStatusOnValidEventDeck : VersionedSubscriber<EventAvatarData>
    {
        [SerializeField] private bool statusToSetWhenValid;
        [SerializeField] private bool statusToSetWhenInvalid;
        [SerializeField] private GameObject[] objectsToSet;

        protected override void dirtyUpdate() {
            if (gameObject.activeInHierarchy)
            {
                if (isDeckValid())
                {
                    setStatusFromValidity(statusToSetWhenValid);
                }
                else
                {
                    setStatusFromValidity(statusToSetWhenInvalid);
                }
            }
        }

        private bool isDeckValid()
        {
            if(Model.PlayerDeck == null)
            {
                return false;
            }
            var validationData = Model.PlayerDeck.GetOne<DeckValidationData>();
          // Valid if either the event check or the client check passes; a missing deck counts as
          // invalid.
          return validationData.ValidForEvent || validationData.ClientValid;
        }

        protected virtual void setStatusFromValidity(bool status)
        {
            foreach (var o in objectsToSet) o.SetActive(status);
        }
    }
}
