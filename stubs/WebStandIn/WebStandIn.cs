/*
 * Stand-in for the ads settings server and the connectivity check, which can't be had here: a tiny
 * HTTP/1.1 server on 127.0.0.1, reached as an HTTP proxy (http_proxy=http://127.0.0.1:<port>), so
 * requests arrive in absolute form ("GET http://host/path HTTP/1.1"). Answers:
 *   host google.com / www.google.com -> a small page with schema.org/WebPage in it
 *   the path of Ads_Settings.ADS_SETTINGS_URL -> the text of the settings file named at start
 *   any other path -> the file of that name (last path segment) from the folder named at start, else 404
 * Each answer closes the connection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Binds the loopback listener as soon as it is made, then a background accept loop hands each
/// connection to its own task. That task reads the request line and headers a byte at a time,
/// keeping only Host, and writes one answer with Content-Length and no body for HEAD. Unlike a real
/// proxy it forwards nothing: methods other than GET and HEAD get 405, a target that is not
/// absolute is rebuilt from the Host header, and a header line over 8192 bytes drops the connection
/// unanswered. Stop ends the loop, because the pending accept then throws.
/// </summary>
public sealed class WebStandIn : IDisposable
{
    private const string GooglePage =
        "<!doctype html><html itemscope itemtype=\"http://schema.org/WebPage\"><head><title>Search</title></head>"
        + "<body>stand-in</body></html>";

    private readonly TcpListener listener;
    private readonly string settingsFile;
    private readonly string folder;
    private readonly string settingsPath = new Uri(Ads_Settings.ADS_SETTINGS_URL).AbsolutePath;

    public int Port { get; private set; }

    private WebStandIn(int port, string settingsFile, string folder)
    {
        this.settingsFile = settingsFile;
        this.folder = folder;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    // port 0 takes any free port; Port tells which.
    public static WebStandIn Start(int port, string settingsFile, string folder)
    {
        WebStandIn server = new WebStandIn(port, settingsFile, folder);
        Task.Run(server.AcceptLoop);
        return server;
    }

    public void Stop()
    {
        listener.Stop();
    }

    public void Dispose()
    {
        Stop();
    }

    public static void Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: WebStandIn <port> <settings file> <folder>");
            Environment.Exit(2);
        }
        WebStandIn server = Start(int.Parse(args[0]), args[1], args[2]);
        Console.WriteLine("WebStandIn listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    private async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return; // stopped
            }
            _ = Task.Run(() => Serve(client));
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                string requestLine = ReadLine(stream);
                string host = null;
                string line;
                while (!string.IsNullOrEmpty(line = ReadLine(stream)))
                {
                    if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
                }
                Answer(stream, requestLine, host);
                client.Client.Shutdown(SocketShutdown.Send);
            }
            catch (Exception)
            {
                // the client went away
            }
        }
    }

    private void Answer(Stream stream, string requestLine, string hostHeader)
    {
        string[] parts = (requestLine ?? "").Split(' ');
        if (parts.Length != 3 || (parts[0] != "GET" && parts[0] != "HEAD"))
        {
            Write(stream, false, 405, "Method Not Allowed", "text/plain", Encoding.ASCII.GetBytes("not allowed\n"));
            return;
        }
        bool head = parts[0] == "HEAD";
        Uri uri;
        if (!Uri.TryCreate(parts[1], UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + hostHeader + parts[1], UriKind.Absolute, out uri))
        {
            Write(stream, head, 400, "Bad Request", "text/plain", Encoding.ASCII.GetBytes("bad request\n"));
            return;
        }

        if (uri.Host == "google.com" || uri.Host == "www.google.com")
        {
            Write(stream, head, 200, "OK", "text/html; charset=utf-8", Encoding.UTF8.GetBytes(GooglePage));
            return;
        }
        if (uri.AbsolutePath == settingsPath && File.Exists(settingsFile))
        {
            Write(stream, head, 200, "OK", "text/plain; charset=utf-8", File.ReadAllBytes(settingsFile));
            return;
        }
        string name = Path.GetFileName(Uri.UnescapeDataString(uri.AbsolutePath));
        string file = name.Length > 0 && name != ".." ? Path.Combine(folder, name) : null;
        if (file != null && File.Exists(file))
        {
            Write(stream, head, 200, "OK", ContentType(name), File.ReadAllBytes(file));
            return;
        }
        Write(stream, head, 404, "Not Found", "text/plain", Encoding.ASCII.GetBytes("not found\n"));
    }

    private static string ContentType(string name)
    {
        switch (Path.GetExtension(name).ToLowerInvariant())
        {
            case ".png": return "image/png";
            case ".jpg": case ".jpeg": return "image/jpeg";
            case ".txt": return "text/plain; charset=utf-8";
            case ".html": return "text/html; charset=utf-8";
            default: return "application/octet-stream";
        }
    }

    private static void Write(Stream stream, bool head, int code, string reason, string type, byte[] body)
    {
        string header = "HTTP/1.1 " + code + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
            + "\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(header));
        if (!head) stream.Write(body);
        stream.Flush();
    }

    // One header line without its CRLF; null at the end of the stream.
    private static string ReadLine(Stream stream)
    {
        StringBuilder sb = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0)
        {
            if (b == '\n') return sb.ToString().TrimEnd('\r');
            sb.Append((char)b);
            if (sb.Length > 8192) throw new IOException("header line too long");
        }
        return sb.Length > 0 ? sb.ToString() : null;
    }
}
