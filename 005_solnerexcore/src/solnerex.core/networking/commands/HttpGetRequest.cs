/*
 * Runs a single HTTP GET as a command and turns its outcome into an ErrorInfo. A transport failure
 * gets code -1, a non-2xx answer gets its HTTP code with the body as the exception text, and only
 * a 2xx answer fills Response.
 */
using System.Collections;
using solnerex.core.commands;
using UnityEngine.Networking;

namespace solnerex.core.networking.commands
{
    /// GETs a URL; Response holds the body, Status() the failure when the request failed or was refused.
    public class HttpGetRequest : Command, IFailable
    {
        readonly string url;
        /// <summary>
        /// Stays UNDEFINED until execute finishes, so Status() can tell "not run yet" apart from
        /// success.
        /// </summary>
        ErrorInfo status = ErrorInfo.UNDEFINED;

        public HttpGetRequest(string url)
        {
            this.url = url;
        }

        public string Response { get; private set; }

        protected override IEnumerator execute()
        {
            // The using block disposes the request only after the coroutine has been resumed past
            // the send and the result has been read.
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.Send();
                if (request.isError)
                {
                    status = new ErrorInfo { Code = -1, Exception = new System.Exception(request.error) };
                }
                else if (request.responseCode < 200 || request.responseCode >= 300)
                {
                    // For example, a 404 gives Code 404 and the error page's body as the message;
                    // Response stays null.
                    status = new ErrorInfo { Code = (int)request.responseCode, Exception = new System.Exception(request.downloadHandler.text) };
                }
                else
                {
                    Response = request.downloadHandler.text;
                    status = ErrorInfo.NONE;
                }
            }
        }

        public ErrorInfo Status() { return status; }
    }
}
