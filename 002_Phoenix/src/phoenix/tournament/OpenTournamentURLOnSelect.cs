using solnerex.core;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.commands;
using solnerex.core.localization;
using phoenix.ui;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using phoenix.tournament.data;

namespace phoenix.tournament
{
    /// <summary>
    /// Opens the tournament URL when selected. On the one device model below it shows an OK prompt
    /// with the URL instead.
    /// </summary>
    public class OpenTournamentURLOnSelect : Subscriber<TournamentURLData>
    {
        /// <summary>
        /// Compared exactly against SystemInfo.deviceModel. Any other reported model takes the
        /// OpenURL path.
        /// </summary>
        private const string NVidiaShieldTVDeviceModel = "NVIDIA SHIELD Android TV";
        private const string visitURLLocKey = "event.visiturlforinfo.label";
        public void Event_OpenTournamentURL()
        {
            //This hack is needed for the Shield as it does not have any sort of browser to open urls.
            //Instead, we just prompt the users with a dialog with the website....
            bool shouldOpenURL = SystemInfo.deviceModel != NVidiaShieldTVDeviceModel;

            if (shouldOpenURL)
            {
                Application.OpenURL(model.URL);                
            }
            else
            {
                CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.Application, new OkPrompt(
                (LocalizedString)L.LT(visitURLLocKey, model.URL), null)));
            }
        }
    }
}
