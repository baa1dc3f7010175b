// Stand-in for the HockeyApp SDK: no crash service to reach; it records each call it is sent, in order.
using System.Collections.Generic;

namespace HockeyApp
{
    public static class HockeyClient
    {
        public static readonly List<string> Sent = new List<string>();

        public static string AppID { get; private set; }
        public static string UserID { get; private set; }
        public static string Contact { get; private set; }

        public static void Configure(string appId, string version, bool autoUpload, bool showFeedback, bool runtimeReport)
        {
            AppID = appId;
            Sent.Add(string.Format("Configure {0} {1} autoUpload={2} feedback={3} runtimeReport={4}", appId, version, autoUpload, showFeedback, runtimeReport));
        }

        public static void SetUser(string userId)
        {
            UserID = userId;
            Sent.Add("User " + userId);
        }

        public static void SetContact(string contact)
        {
            Contact = contact;
            Sent.Add("Contact " + contact);
        }

        public static void SetReporting(bool exceptions, bool errors)
        {
            Sent.Add(string.Format("Reporting exceptions={0} errors={1}", exceptions, errors));
        }
    }
}
