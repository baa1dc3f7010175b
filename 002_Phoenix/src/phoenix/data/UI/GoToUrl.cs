/*
 * Opens the subscribed URL in a browser, except on one TV device model, where an OK prompt shows
 * the URL in a localized format string instead. The visit is logged to analytics either way.
 */
using phoenix.analytics;
using phoenix.data.basic;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt;
using phoenix.data.UI;
using phoenix.UI.prompt.prompts;
using UnityEngine;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.ui;

namespace phoenix.data.UI
{
	public class GoToUrl : Subscriber<UrlData>
	{
		/// <summary>
		/// Compared for exact equality with SystemInfo.deviceModel.
		/// </summary>
		const string NVidiaShieldTvDeviceModel = "NVIDIA SHIELD Android TV";

		[SerializeField, Tooltip("The loc key of the format string to use for the dialog on platforms without a browser.")]
		string promptFormatLocKey = "{0}";

		public void Go()
		{
			if (SystemInfo.deviceModel == NVidiaShieldTvDeviceModel)
			{
				CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.Application, new OkPrompt((LocalizedString)string.Format(L.LT(promptFormatLocKey), model.Url))));
			}
			else
			{
				Application.OpenURL(model.Url);
			}
			
			AnalyticsManager.LogSceneChangeMessage($"GoToUrl:{model.Url}");
		}
	}
}
