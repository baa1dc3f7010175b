/*
 * Marks the opening of the registration form. body serializes a JSON object with the device ID,
 * client version, platform and a millisecond timestamp, logs it and returns it for a POST to
 * mgr.URL plus "startRegistrationForm".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.account;
using solnerex.core.device;
using solnerex.core.platform.json;

namespace phoenix.analytics.messages {
    internal class AnalyticsStartRegistrationForm : IAnalyticsMessage
    {
        public AnalyticsStartRegistrationForm()
        {
        }

        public override string url(AnalyticsManager mgr) {
          return mgr.URL + "startRegistrationForm";
        }

        public override string body(AnalyticsManager mgr) {
          Dictionary<string, object> jsonObj = new Dictionary<string, object> {
            { "deviceID", WWW.EscapeURL(DeviceUniqueIdentifier.ID) },
            { "clientVersion", "1.15.1.2499" },
            { "clientPlatform", Application.platform },
            { "timestamp", UnixTimeUtil.ToUnixTimeMilliseconds(System.DateTime.Now) }
          };

          var json = JsonHelper.SerializeApi(jsonObj);
          // The log label reads AnalyticsStartRegistration rather than the full class name, so
          // search the logs for that prefix.
          Debug.Log("AnalyticsStartRegistration.body: " + json);
          return json;
        }

        public override bool usePost() {
          return true;
        }
    }
}
