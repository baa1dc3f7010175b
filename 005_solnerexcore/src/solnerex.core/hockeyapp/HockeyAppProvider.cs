/*
 * Wraps the static HockeyClient. Initialize configures it and sets Initialized, and the user id
 * and contact setters keep a local copy while forwarding each new value.
 */
using HockeyApp;
using UnityEngine;

namespace solnerex.core.hockeyapp
{
    /// The game's link to the HockeyApp crash-reporting service: who the user is and what it reports.
    public class HockeyAppProvider : MonoBehaviour
    {
        private string userId;
        private string contact;

        public bool Initialized { get; private set; }

        public void Initialize(string appId, string version, bool autoUpload, bool showfeedback = false, bool useRuntimeReport = false)
        {
            HockeyClient.Configure(appId, version, autoUpload, showfeedback, useRuntimeReport);
            Initialized = true;
        }

        public string UserID
        {
            get { return userId; }
            set { userId = value; HockeyClient.SetUser(value); }
        }

        public string Contact
        {
            get { return contact; }
            set { contact = value; HockeyClient.SetContact(value); }
        }

        public void SetErrorReporting(ErrorReportingType reportingType)
        {
            // None passes (false, false), Exceptions passes (true, false) and Both passes (true,
            // true).
            HockeyClient.SetReporting(reportingType != ErrorReportingType.None, reportingType == ErrorReportingType.Both);
        }
    }
}
