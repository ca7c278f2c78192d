// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// WWW: fetches its URL when made (http and https through HttpClient, honouring the http_proxy /
// https_proxy settings; file:// from disk). It never throws: failures land in error. A coroutine
// that yields it resumes on the next frame.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine;

public class WWW : IDisposable
{
    public string url { get; }
    public string error { get; private set; }           // null when ok
    public byte[] bytes { get; private set; } = new byte[0];
    public bool isDone => true;
    public string text => Encoding.UTF8.GetString(bytes);

    public WWW(string url)
    {
        this.url = url;
        try
        {
            var uri = new Uri(url);
            if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
            else if (uri.Scheme == "http" || uri.Scheme == "https") Fetch(uri);
            else error = "Unsupported URL";
        }
        catch (Exception e)
        {
            error = e.Message;
        }
    }

    void Fetch(Uri uri)
    {
        var proxy = Environment.GetEnvironmentVariable(uri.Scheme == "https" ? "https_proxy" : "http_proxy")
                    ?? Environment.GetEnvironmentVariable(uri.Scheme == "https" ? "HTTPS_PROXY" : "HTTP_PROXY");
        var handler = new HttpClientHandler();
        if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new WebProxy(proxy);
        else handler.UseProxy = false;
        using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
        using (var response = client.GetAsync(uri).GetAwaiter().GetResult())
        {
            bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }
    }

    public void LoadImageIntoTexture(Texture2D tex) => tex?.LoadImage(bytes);

    public void Dispose() { }
}
