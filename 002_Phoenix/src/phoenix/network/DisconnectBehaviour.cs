/*
 * Ends the current session with the requested-logout reason when Disconnect is called.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.wargServer;
using solnerex.core.session;
using solnerex.core.session.commands;
using phoenix.network;

namespace phoenix.network
{
    class DisconnectBehaviour: MonoBehaviour
    {
        public void Disconnect()
        {
            SessionProvider sp = Finder.FindOrThrow<SessionProvider>();
            sp.Terminate(WargSession.DisconnectReasons.RequestedLogout);
        }        
    }
}
