using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.eventTriggers.clientEvents;
using solnerex.core.eventTriggers.commands;
using UnityEngine;

namespace solnerex.core.eventTriggers.clientTriggers
{
    /// Holds the client events a scripted match waits for; each move of the player is signalled here as a trigger, and
    /// the events it matches run their client actions and may deny the move.
    public class ClientEventResponder : MonoBehaviour
    {
        readonly List<ClientEvent> awaited = new List<ClientEvent>();

        /// Waits for the event: the next trigger that matches it answers to it (once).
        public void Await(ClientEvent clientEvent)
        {
            awaited.Add(clientEvent);
        }

        public IEnumerator SignalTrigger(ClientTrigger trigger)
        {
            foreach (var clientEvent in awaited.Where(trigger.Matches).ToList())
            {
                awaited.Remove(clientEvent);
                if (clientEvent.Deny)
                {
                    trigger.Deny();
                }
                if (clientEvent.ClientAction != null)
                {
                    yield return new RunClientActionCommand(clientEvent.ClientAction);
                }
            }
        }
    }
}
