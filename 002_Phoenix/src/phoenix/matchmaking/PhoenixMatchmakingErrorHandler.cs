/*
 * Turns matchmaking error codes into an alert for the player. Each code listed in the switch maps
 * to a localized dialog body. The handler shows that alert and then moves to the "Landing" scene.
 * Codes not listed return null, so the error is ignored here with no alert and no scene change.
 */
namespace phoenix.matchmaking {
	using solnerex.core;
	using solnerex.core.errorInfo;
	using solnerex.core.commands;
	using solnerex.core.localization;
    using phoenix.UI.globalNav;

    public class PhoenixMatchmakingErrorHandler : IHandleErrorInfo
    {
        void IHandleErrorInfo.Handle(ErrorInfo error)
        {
            var alertText = getAlertTextForError(error);
            if(alertText != null)
            {
                // Then makes the scene change wait until the alert command finishes.
                CommandUtil.Execute(new DisplayAlert(alertText.DisplayText).Then(new SceneTransition("Landing")));
            }
        }

        private static LocalizedString getAlertTextForError(ErrorInfo error)
        {
            switch (error.Code)
            {
                case 5040013:
                    return new LocalizedString("dialog.challengefailed.specificclientnotonline.body");

                case 5040014:
                    return new LocalizedString("dialog.challengeunavailable.body");

                case 2520014:
                    return new LocalizedString("dialog.challengefailed.specificclientalreadyinqueue.body");

                case 2520011:
                    return new LocalizedString("dialog.joinqueuefailed.invaliddeck.body");

                case 2520000:
                    return new LocalizedString("dialog.joinqueuefailed.reasonunknown.body");
                                                                                                
                default:
                    return null;
            }
        }
    }
}
