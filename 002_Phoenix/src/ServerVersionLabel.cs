/*
 * Shows version details in a UI Text. Update rebuilds the label only when the localizer's Version
 * changes, so the text follows language switches. Before the session is initialized only the
 * client version is shown; afterwards the server host, server version, client, bundle manifest and
 * localization versions are joined with spaces.
 */
using phoenix.preferences;
using UnityEngine.UI;
using UnityEngine;
using solnerex.core;
using solnerex.core.session;
using solnerex.core.data.providers;
using solnerex.u5bundles.bundles;
using solnerex.core.localization.service;

[RequireComponent(typeof(Text))]
public class ServerVersionLabel : MonoBehaviour
{
    private const string CLIENT_VERSION = "1.23.3.3313";

    private Text textComponent;
    private SessionProvider session;
    private ulong cachedVersion;

    void  Start()
    {
        this.textComponent = this.GetComponent<Text>();
        this.session = Finder.FindOrThrow<SessionProvider>();
    }

    void Update()
    {
        // cachedVersion starts at 0, so the first rebuild happens once the localizer reports a
        // nonzero version.
        if(this.cachedVersion != L.Localizer.Version)
        {
            this.cachedVersion = L.Localizer.Version;
            this.setupServerVersionLabel();
        }
    }

    private void setupServerVersionLabel()
    {
        this.textComponent.text = L.LT("clientversion.label", CLIENT_VERSION);
        if (this.session.Initialized)
        {
            string serverVersion = this.session.Session.Version;
            string serverIp = Prefs.Instance.GatewayHostname.Get().Get();
            // try and convert this string to be legible
            if (serverIp.ToLower().Contains("prod"))
            {
                serverIp = "Prod";
            }
            string serverIpText = L.LT("serverip.label", serverIp);
			// An empty server version leaves a blank slot, giving a double space in the joined
			// text.
			string serverVersionText = string.IsNullOrEmpty(serverVersion) ? string.Empty : L.LT("serverversion.label", serverVersion);

			// Repeat clientversion text here because we want to change the function when we are connected.

			var clientVersionText = L.LT("clientversion.label", CLIENT_VERSION);
			var bundleVersionText = L.LT("bundleversion.label", Finder.FindOrThrow<BundleManager>().ManifestVersion);
            var locVersionText =  L.LT("locversion.label", Finder.FindOrThrow<LocalizationProvider>().Version);
			
            this.textComponent.text = string.Format("{0} {1} {2} {3} {4}", serverIpText, serverVersionText, clientVersionText, bundleVersionText, locVersionText);
        }
    }
}
