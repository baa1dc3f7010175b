using UnityEngine;

namespace solnerex.core.hockeyapp.feedback
{
    /// Posts a feedback message to the app's HockeyApp feedback, in the thread of the token when one is given.
    public static class HockeyFeedback
    {
        public static string ServerURL = "https://rink.hockeyapp.net/";

        public static WWW PostFeedback(string appId, string subject, string text, string token)
        {
            var form = new WWWForm();
            form.AddField("subject", subject);
            form.AddField("text", text);
            string url = ServerURL + "api/2/apps/" + appId + "/feedback";
            if (!string.IsNullOrEmpty(token))
            {
                url += "/" + token;
            }
            return new WWW(url, form);
        }
    }
}
