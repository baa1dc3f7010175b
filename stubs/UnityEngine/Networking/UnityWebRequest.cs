// Stand-in for UnityEngine.Networking.UnityWebRequest (the older API with Send() and isError): a real HTTP request.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        internal static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage message = new HttpRequestMessage();
        Task task;

        public UnityWebRequest(string url)
        {
            this.url = url;
            method = "GET";
        }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() }; }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isError { get; private set; }
        public bool isDone { get { return task != null && task.IsCompleted; } }

        /// <summary>
        /// Request headers refuse content headers such as Content-Type, so this stub drops them;
        /// Unity sends them.
        /// </summary>
        public void SetRequestHeader(string name, string value) { message.Headers.TryAddWithoutValidation(name, value); }

        public AsyncOperation Send()
        {
            task = run();
            return new AsyncOperation(() => isDone);
        }

        async Task run()
        {
            try
            {
                message.Method = new HttpMethod(method);
                message.RequestUri = new Uri(url);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                }
                using (var response = await client.SendAsync(message))
                {
                    responseCode = (long)response.StatusCode;
                    var body = await response.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null) downloadHandler.data = body;
                    if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                isError = true;
            }
        }

        public void Dispose() { message.Dispose(); }
    }

    public class UploadHandler
    {
        internal byte[] data;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        internal byte[] data;

        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler {}
}
