// Stand-in for the game's settings host (status.example, settings-host.example, settings.example):
// an HTTP proxy on a loopback port that answers those three hosts itself, with the files of one
// folder. SETTINGS_SERVER_PORT (default 8787) and SETTINGS_SERVER_DIR (default online/) set it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Answers one connection at a time on a background thread. The host comes from an absolute request
/// target, or else from the Host header with any port dropped. The reply is 200 with the file in
/// Folder named by the target's last path segment, or 404 when the host is not one of the three or
/// that file is missing.
/// </summary>
public sealed class SettingsServer
{
    private static readonly string[] hosts = { "status.example", "settings-host.example", "settings.example" };
    private readonly TcpListener listener;

    /// <summary>The folder served; it may be changed while the server runs.</summary>
    public string Folder;

    public SettingsServer(int port, string folder)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        Folder = folder;
    }

    public static void Main()
    {
        var port = int.Parse(Environment.GetEnvironmentVariable("SETTINGS_SERVER_PORT") ?? "8787");
        var folder = Environment.GetEnvironmentVariable("SETTINGS_SERVER_DIR") ?? "online";
        if (!Directory.Exists(folder))
        {
            folder = Path.Combine(AppContext.BaseDirectory, folder);
        }
        new SettingsServer(port, folder).Start();
        Console.WriteLine("Settings server on 127.0.0.1:" + port + ", serving " + Path.GetFullPath(folder));
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Stop();

    private void Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (SocketException)
            {
                return;
            }
            using (client)
            {
                try
                {
                    Answer(client.GetStream());
                }
                catch (IOException)
                {
                }
            }
        }
    }

    private void Answer(NetworkStream stream)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        var requestLine = reader.ReadLine() ?? string.Empty;
        string host = null;
        for (var line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
        {
            if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
            {
                host = line.Substring(5).Trim();
            }
        }
        var target = requestLine.Split(' ').Skip(1).FirstOrDefault() ?? "/";
        if (Uri.TryCreate(target, UriKind.Absolute, out var uri))
        {
            host = uri.Host;
            target = uri.AbsolutePath;
        }
        var file = Path.Combine(Folder, Path.GetFileName(target.Split('?')[0]));
        var found = hosts.Contains(host?.Split(':')[0]) && File.Exists(file);
        var body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
        var head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
            "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        stream.Write(body);
    }
}
