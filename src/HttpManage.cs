/*
 * Bridges the HTTP work to the main thread. Get and Post build the URL-encoded text with Encode
 * and hand a request factory to Send. Send runs the request on the thread pool and queues the
 * callback, and Update runs the queued callbacks. All instances share one HttpClient, but each
 * instance has its own queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// HTTP requests of the web API, added by AppManager. Get sends the parameters as a query string,
/// Post as a form (both UTF-8, URL-encoded). The callback gets (true, body) for a success status,
/// else (false, error text), on the main thread from Update.
/// </summary>
public class HttpManage : MonoBehaviour
{
    public static HttpManage Instance;

    /// <summary>
    /// A request past 30 seconds throws inside Send, so the callback gets (false, the exception
    /// message).
    /// </summary>
    private static readonly HttpClient m_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    /// <summary>
    /// Thread-pool continuations write to this queue and Update reads it, so it must be a
    /// concurrent queue.
    /// </summary>
    private ConcurrentQueue<Action> m_Finished = new ConcurrentQueue<Action>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Action finished;
        // Runs every finished callback in one frame. If a callback throws, the rest wait for the
        // next frame.
        while (m_Finished.TryDequeue(out finished))
        {
            finished();
        }
    }

    public void Get(string url, Dictionary<string, string> parameters, Action<bool, string> callback)
    {
        string query = Encode(parameters);
        if (query.Length > 0)
        {
            url += (url.Contains("?") ? "&" : "?") + query;
        }
        Send(() => m_Client.GetAsync(url), callback);
    }

    public void Post(string url, Dictionary<string, string> parameters, Action<bool, string> callback)
    {
        string form = Encode(parameters);
        Send(() => m_Client.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")), callback);
    }

    private static string Encode(Dictionary<string, string> parameters)
    {
        List<string> pairs = new List<string>();
        if (parameters != null)
        {
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                // A null value is sent as "key=". A null dictionary gives "", so Get leaves the
                // URL unchanged.
                pairs.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty));
            }
        }
        return string.Join("&", pairs);
    }

    private async void Send(Func<Task<HttpResponseMessage>> request, Action<bool, string> callback)
    {
        bool ok;
        string text;
        try
        {
            // The factory is called inside the try, so a request that throws before it starts also
            // reaches the callback.
            HttpResponseMessage response = await request().ConfigureAwait(false);
            text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            ok = response.IsSuccessStatusCode;
            if (!ok)
            {
                // A failure status replaces the body, for example with "404 Not Found".
                text = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }
        catch (Exception e)
        {
            ok = false;
            text = e.Message;
        }
        m_Finished.Enqueue(() => callback(ok, text));
    }
}
