/*
 * On Android only, computes the physical screen diagonal in inches from the pixel size and dpi,
 * and shows an OK prompt when the diagonal is at most 5.5 inches. On other platforms the command
 * finishes without yielding.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.localization;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;

namespace phoenix.login.commands
{
    internal class ShowSmallScreenWarning : Command
    {
        private const float WARN_INCHES = 5.5f;
        protected override IEnumerator execute()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                float screenWidth = (float)Screen.width / Screen.dpi;
                float screenHeight = (float)Screen.height / Screen.dpi;
                // Example: 1080x1920 at 400 dpi gives 2.7 by 4.8 inches and a diagonal of about
                // 5.51, so no warning is shown.
                float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2.0f) + Mathf.Pow(screenHeight, 2.0f));

                if (diagonalInches <= WARN_INCHES)
                {
                    yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, new OkPrompt((LocalizedString)"small.screen.beta.warning", null));
                }
            }
        }
    }
}
