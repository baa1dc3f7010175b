/*
 * Posts an invitation email request to the platform account service and turns the HTTP outcome
 * into an ErrorInfo. The body carries the current platform token as sender plus recipient, message
 * and locale, serialized to JSON and sent as UTF-8 plain text. Status is UNDEFINED until the
 * request finishes.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.platform.authentication;
using solnerex.core.platform.providers;
using JsonFx.Json;
using UnityEngine;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace platformCore.inviteToGame{
    public class SendInvitationEmail : Command, IFailable {
        /// <summary>
        /// Request body; the JsonName attributes fix the JSON field names independently of the C#
        /// field names.
        /// </summary>
        private class Body {
            [JsonName("from")] 
            public PlatformToken from;
            [JsonName("to")]
            public string to;
            [JsonName("message")] 
            public string message;
            [JsonName("locale")] 
            public string locale;
        }
        private string platformAccountURI;
        private string client;
        private string tostring;
        private string message;
        private string locale;
        private ErrorInfo status = ErrorInfo.UNDEFINED;

        public SendInvitationEmail(string platformAccountURI, string client, string tostring, string message, string locale){
            this.platformAccountURI = platformAccountURI;
            this.client = client;
            this.tostring = tostring;
            this.message = message;
            this.locale = locale;   
        }

        protected override IEnumerator execute(){
            Body body = new Body{from = PlatformProvider.Token, to = tostring, message = message, locale = locale};
            // The URL is platformAccountURI + "/account/v1/" + client + "/sendInvitationEmail";
            // client "game1" gives ".../account/v1/game1/sendInvitationEmail".
            UnityEngine.Networking.UnityWebRequest post = new UnityEngine.Networking.UnityWebRequest(platformAccountURI + "/account/v1/" + client 
                +"/sendInvitationEmail");
            post.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(body.ToJSON()));
            post.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();
            post.SetRequestHeader("Content-Type", "text/plain; charset=UTF-8");
            post.method = "POST";
            var send = post.Send();
            // Polls each frame until either the send operation or the request itself reports done.
            while (!send.isDone && !post.isDone){
                yield return null;
            }
            
            // Three outcomes: a transport error gives Code -1 with the error text, a status
            // outside 200 to 299 gives that status as Code with the response body as message (404
            // gives Code 404), and any 2xx gives NONE.
            if (post.isError){
                status = new ErrorInfo{Code = -1, Exception = new System.Exception(post.error)};
            } else if (post.responseCode < 200 || post.responseCode >= 300){
                status = new ErrorInfo{Code = (int) post.responseCode, Exception = new System.Exception(post.downloadHandler.text)};
            } else {
                status = ErrorInfo.NONE;
            }
        }

        public ErrorInfo Status() {
            return status;
        }

        bool IFailable.Completed => base.Completed;
    }   
}
