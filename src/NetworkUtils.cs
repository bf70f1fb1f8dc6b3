/*
 * Downloads bytes over one shared HttpClient inside a Unity coroutine and reports a Sprite named
 * after the URL, or null.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public static class NetworkUtils
{
    /// <summary>
    /// A request past the 10-second timeout ends cancelled, so its callback gets null.
    /// </summary>
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    // Coroutine: waits frame by frame for the download; callback(null) on any failure or empty body.
    public static IEnumerator LoadImageFromUrl(string url, Action<Sprite> callback)
    {
        Task<byte[]> task = null;
        // A URL rejected at once leaves task null; the wait is skipped and the callback gets null.
        try { task = client.GetByteArrayAsync(url); }
        catch (Exception) { }
        while (task != null && !task.IsCompleted)
            yield return null;

        // Checking Status before Result keeps a faulted task from throwing here.
        bool ok = task != null && task.Status == TaskStatus.RanToCompletion && task.Result.Length > 0;
        if (callback != null)
            callback(ok ? new Sprite { name = url } : null);
    }
}
