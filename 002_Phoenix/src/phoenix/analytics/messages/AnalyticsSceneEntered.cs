/*
 * Reports that a scene was entered as a non-POST message. url appends "sceneEntered" to mgr.URL,
 * and body builds a key=value& string that carries the scene name.
 */
using System;
using System.Text;
using UnityEngine;
using solnerex.core.account;
using solnerex.core.device;

namespace phoenix.analytics.messages
{
    internal class AnalyticsSceneEntered : IAnalyticsMessage
    {
        readonly string Scene = "";

        public AnalyticsSceneEntered(string scene)
        {
            this.Scene = scene;
        }

        public override string url(AnalyticsManager mgr) {
          return mgr.URL + "sceneEntered";
        }

        public override string body(AnalyticsManager mgr) {
          // A typical result is
          // deviceID=abc&accountID=42&clientVersion=1.15.1.2499&clientPlatform=Android&scene=Lobby&timestamp=
          // followed by the current Unix time in milliseconds. The accountID pair is left out
          // while no account is known. Only deviceID is URL-escaped; the other values are appended
          // as they are.
          StringBuilder bodyStr = new StringBuilder();
          bodyStr.Append("deviceID=");
          bodyStr.Append(WWW.EscapeURL(DeviceUniqueIdentifier.ID));
          if (accountID != null) {
              bodyStr.Append("&accountID=");
              bodyStr.Append(accountID.ToString());
          }
          bodyStr.Append("&clientVersion=");
          bodyStr.Append("1.15.1.2499");
          bodyStr.Append("&clientPlatform=");
          bodyStr.Append(Application.platform);
          bodyStr.Append("&scene=");
          bodyStr.Append(Scene);
          bodyStr.Append("&timestamp=");
          bodyStr.Append(UnixTimeUtil.ToUnixTimeMilliseconds(System.DateTime.Now).ToString());
          return bodyStr.ToString();
        }

        public override bool usePost() {
          return false;
        }

    }
}
