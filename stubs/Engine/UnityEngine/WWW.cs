// Stands in for the Unity engine: WWW (real HTTP GET through HttpClient, in the background; progress is the
// fraction of the body received against its Content-Length).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Fetches the URL with one GET on a background task, buffering the whole body in memory; the
    /// getters hold back the results until the finally block sets the done flag, so before then
    /// bytes is empty and error is null.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        volatile float fraction;
        byte[] data = new byte[0];
        string err;

        public string url { get; }
        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (var resp = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                    using (var body = await resp.Content.ReadAsStreamAsync())
                    {
                        long total = resp.Content.Headers.ContentLength ?? 0;
                        var received = new MemoryStream();
                        var buffer = new byte[8192];
                        int n;
                        while ((n = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            received.Write(buffer, 0, n);
                            if (total > 0) fraction = (float)received.Length / total;
                        }
                        data = received.ToArray();
                        if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e) { err = e.Message; }
                finally { done = true; }
            });
        }

        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : fraction; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
    }
}
