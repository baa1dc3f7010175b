// Stand-in for HockeyApp's feedback web service (rink.hockeyapp.net's api/2/apps/<app>/feedback): a listener on
// 127.0.0.1 that records each feedback posted to it (app, thread token and form fields) and answers it as received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace HockeyApp
{
    public class FeedbackService : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly List<Feedback> Received = new List<Feedback>();

        public class Feedback
        {
            public string AppID;
            public string Token;
            public Dictionary<string, string> Fields;
        }

        public FeedbackService()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(serve);
        }

        public string Url { get; private set; }

        async Task serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                var parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                bool feedback = parts.Length >= 5 && parts[0] == "api" && parts[1] == "2" && parts[2] == "apps" && parts[4] == "feedback";
                if (!feedback || context.Request.HttpMethod != "POST")
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }
                var fields = new Dictionary<string, string>();
                // The body is read only as URL-encoded form pairs, so a multipart body gives no
                // usable fields. HockeyApp's service takes multipart for attachments. The app ID
                // in the path is never checked against any app.
                foreach (var pair in new StreamReader(context.Request.InputStream).ReadToEnd().Split('&'))
                {
                    var kv = pair.Split('=');
                    if (kv.Length == 2) fields[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
                }
                lock (Received) Received.Add(new Feedback { AppID = parts[3], Token = parts.Length > 5 ? parts[5] : null, Fields = fields });
                context.Response.StatusCode = 201;
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
