using System.Collections;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.notifications;
using solnerex.core.notifications.messages.outgoing;
using solnerex.core.session;
using phoenix.cardChanges.data;
using phoenix.cardChanges.incoming;
using phoenix.command;
using phoenix.UI.globalNav;
using phoenix.data;

namespace phoenix.cardChanges {
    internal class ShowDesignChanges : Command {
        private const string ContextName = "ShowingDesignChanges";

        /// <summary>
        /// Yields one frame at a time until notifications are initialized, so All is read only
        /// after it is loaded.
        /// </summary>
        protected override IEnumerator execute() {
            var notifications = Finder.FindOrThrow<Notifications>();
            while(!notifications.Initialized) {
                yield return null;
            }

            // Check for a full sellback notification.
            var fullSellback = notifications.All.FirstOrDefault(x => x.Payload is FullSellbackNotice);
            // Without a full sellback notice the command ends at once, with no scene change and no
            // acknowledgement.
            if(fullSellback != null) {
                // Register that we are showing this screen.
                ContextObjectUtil.CreateContextObject(ContextName);

                // Move to the Changes screen.
                yield return CommandUtil.Execute(new SceneTransition(PhxScenes.CardChanges, string.Empty, string.Empty));

                // Init our data and pass it to our Design Changes data provider.
                var design = new DesignChangeData(fullSellback.Payload as FullSellbackNotice);
                {
                    // Give the data a composition of its own.
                    var composition = new DataComposition(new DataComponent[0]);
                    composition.Add(design);
                }
                Finder.FindOrThrow<DesignChangesProvider>().Data = design;

                // Waits until the context object named ContextName is gone. The notice is
                // acknowledged only after that, never while the screen is still up.
                while(ContextObjectUtil.HasContextObject(ContextName)) {
                    yield return null;
                }

                Finder.FindOrThrow<SessionProvider>().Write(new AcknowledgeNotification(fullSellback.NotificationID));
            }
        }
    }
}
