/*
 * Command that shows the controller map prompt in the playmat modal scope, and ends at once with
 * no prompt on mobile platforms.
 */
using System.Collections;
using solnerex.core.commands;
using phoenix.platform;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;

namespace phoenix.demoMode
{
    public class ShowDemoModeControllerMap : Command
    {
        protected override IEnumerator execute()
        {
            if (PhoenixPlatformUtil.CurrentPlatformIsMobile)
            {
                yield break;
            }

            yield return new DisplayPhoenixPrompt(PhoenixModalScope.Playmat, new ControllerMapPrompt());
        }
    }
}
