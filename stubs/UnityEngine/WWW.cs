// Stand-in for UnityEngine.WWW: downloads a URL (http, https or file) in the background; jar:file://<archive>!/<entry>
// reads the entry from the archive, which here is a folder (the app's install folder). With a WWWForm it posts the form.
// A coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        readonly Task<byte[]> task;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => load(url));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Task.Run(() => post(url, form));
        }

        static async Task<byte[]> post(string url, WWWForm form)
        {
            using (var response = await UnityWebRequest.client.PostAsync(new Uri(url), new FormUrlEncodedContent(form.fields)))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        internal override bool keepWaiting { get { return !isDone; } }

        static async Task<byte[]> load(string url)
        {
            if (url.StartsWith("jar:", StringComparison.Ordinal))
            {
                var bang = url.IndexOf("!/", StringComparison.Ordinal);
                return File.ReadAllBytes(Path.Combine(new Uri(url.Substring(4, bang - 4)).LocalPath, url.Substring(bang + 2)));
            }
            var uri = new Uri(url);
            if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
            using (var response = await UnityWebRequest.client.GetAsync(uri))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }
        public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        /// A blank placeholder texture, of the size a PNG's header gives.
        public Texture2D texture
        {
            get
            {
                var b = bytes;
                bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                return png ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : new Texture2D(1, 1);
            }
        }

        public void Dispose() {}
    }
}
