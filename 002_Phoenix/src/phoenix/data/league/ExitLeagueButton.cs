using System.Linq;
using solnerex.core;
using solnerex.core.notifications;
using solnerex.core.notifications.messages.incoming;
using UnityEngine;
using UnityEngine.UI;
using phoenix.command;
using phoenix.data.context;

namespace phoenix.data.league
{
    /// <summary>
    /// Clicked turns this Selectable off, so one must be present.
    /// </summary>
    [RequireComponent(typeof(Selectable))]
    public class ExitLeagueButton : MonoBehaviour
    {
        [SerializeField]
        private LeagueResetContextData leagueResetContext;

        public void Clicked()
        {
            // Turned off at once so further clicks do nothing. This code never turns it back on.
            GetComponent<Selectable>().interactable = false;
            
            var notifs = Finder.FindOrThrow<Notifications>();

            // While a season reset is shown, the reset notification and context are used;
            // otherwise the rank ones.
            if (leagueResetContext.HaveContext)
            {
                acknowledgeLeagueNotification<messages.LeagueSeasonReset>(notifs, "GoToLeagueForReset");
            }
            else
            {
                acknowledgeLeagueNotification<messages.LeagueRank>(notifs, "GoToLeague");
            }
        }

        private void acknowledgeLeagueNotification<T>(Notifications notifications, string contextName) where T : NetworkMessageEvent
        {
            // Only the first notification with a T payload is acknowledged.
            var notification = notifications.All.FirstOrDefault(n => n.Payload is T);

            //Only acknowledge if the server already sent them if the notification is not null. if it's null, the league viewer will still
            //update, but the server will have to send another notification to the client in order to acknowledge them again
            if (notification != null)
            {
                notifications.Acknowledge(notification);
            }

            // The context flag is set whether or not a notification was found.
            var context = ContextObjectUtil.GetContextObjectByComponent<PlayerAcknowledgementState>(contextName);
            if (context != null)
            {
                context.Acknowledged = true;
            }
        }
    }
}
