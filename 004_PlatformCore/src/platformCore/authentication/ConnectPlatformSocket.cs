/*
 * Asks the scene's PlatformProvider to connect to the given server as the given client, then
 * yields each frame until the provider reports Connected. It sets no error status, and this code
 * puts no time limit on the wait.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform.providers;

namespace platformCore.authentication{
    public class ConnectPlatformSocket : Command {
        private string platformServer;
        private string client;

        public ConnectPlatformSocket(string platformServer, string client){
            this.platformServer = platformServer;
            this.client = client;
        }

        protected override IEnumerator execute(){
            PlatformProvider platform = Finder.FindOrThrow<PlatformProvider>();
            platform.Connect(platformServer, client);
            while (!platform.Connected){
                yield return null;
            }
        }
    }
}
