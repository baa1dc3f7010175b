/*
 * Posts one scoreboard event with a score delta for a client, sending the platform token and the
 * delta as a JSON body. The resulting ErrorInfo is UNDEFINED until the request completes, then
 * NONE or a failure carrying the HTTP status as Code. FlushScoreboardEvents runs one of these per
 * queued event occurrence.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform.authentication;
using UnityEngine;
using UnityEngine.Networking;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace platformCore.scoreboard{
    public class PostScoreboardEvent : Command, IFailable {
        private PlatformToken token;
        private string url;
        private string client;
        private string evt;
        private int delta;
        private ErrorInfo status = ErrorInfo.UNDEFINED;

        public PostScoreboardEvent(PlatformToken token, string url, string client, string evt, int delta) {
            this.token = token;
            this.url = url;
            this.client = client;
            this.evt = evt;
            this.delta = delta;
        }

        protected override IEnumerator execute() {
            // For example client "game1" and evt "win" give
            // "<url>/scoreboard/v1/game1/scores/win".
            string fullURL = url + "/scoreboard/v1/" + client + "/scores/" + evt;
            // The delta is stored as a string, so 5 is sent as "5" in the JSON.
            var data = new Dictionary<string, object> {
                {"token", token},
                {"delta", delta.ToString()}
            };
            string postData = data.ToJSON();

            UnityWebRequest post = new UnityWebRequest(fullURL);
            post.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(postData));
            post.downloadHandler = new DownloadHandlerBuffer();
            post.method = "POST";
            var send = post.Send();
            while (!post.isDone && !send.isDone){
                yield return null;
            }
            // A transport error or any status of 400 or above counts as failure; statuses below
            // 400, including redirects, count as success.
            if (post.isError || post.responseCode >= 400){
                Debug.LogError("failed to post scoreboard event " + fullURL + ", " + delta + ": " + post.responseCode + " -> " + post.error);
                status = new ErrorInfo{Code = (int) post.responseCode, Exception = new System.Exception(post.error)};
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
