// Stand-in for the app's draw server: a local HTTP server written from the app's two calls in
// MainActivity (leggi_estrazione, leggi_archivio on Class_settaggi.link_estrazione / link_archivio).
// It serves the archive files of a folder, named <year>.txt, read again on every request.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Main starts a loopback listener whose background thread answers requests one at a time, printing
/// any failing request's error and going on. Only GET paths under either prefix with five or four
/// segments match, and the reply is a JSON object whose valore field holds the text; anything else
/// gets an empty 404. The latest draw is the text after the last '@' of the highest-numbered year
/// file.
/// </summary>
public static class DrawServer
{
    const string archivio = "/supersistemi/api/archivio/";
    const string estrazione = "/supersistemi/api/estrazione/";

    public static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: server FOLDER [PORT]");
            Environment.Exit(2);
        }
        int port = args.Length > 1 ? int.Parse(args[1]) : 8085;
        Start(args[0], port);
        Console.WriteLine("draw server on http://127.0.0.1:" + port + "/ serving " + Path.GetFullPath(args[0]));
        Thread.Sleep(Timeout.Infinite);
    }

    // Listens on 127.0.0.1:port and answers on a background thread until the listener is stopped.
    public static HttpListener Start(string folder, int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Thread thread = new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { break; }
                try { Answer(folder, context); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return listener;
    }

    static void Answer(string folder, HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string valore = null;
        if (context.Request.HttpMethod == "GET")
        {
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (path.StartsWith(archivio) && parts.Length == 5 && IsYear(parts[4]))
                valore = Read(Path.Combine(folder, parts[4] + ".txt"));
            else if (path.StartsWith(estrazione) && parts.Length == 4)
                valore = LatestDraw(folder);
        }

        HttpListenerResponse response = context.Response;
        response.StatusCode = valore == null ? 404 : 200;
        Console.WriteLine(context.Request.HttpMethod + " " + path + " -> " + response.StatusCode);
        byte[] body = valore == null ? new byte[0] : JsonSerializer.SerializeToUtf8Bytes(new { valore });
        response.ContentType = "application/json; charset=utf-8";
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    static bool IsYear(string name)
    {
        return name.Length > 0 && name.Length < 10 && name.All(c => c >= '0' && c <= '9');
    }

    static string Read(string file)
    {
        return File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : null;
    }

    // The last record of the newest <year>.txt in the folder, or null when it holds no year.
    static string LatestDraw(string folder)
    {
        if (!Directory.Exists(folder))
            return null;
        string newest = Directory.GetFiles(folder, "*.txt")
            .Where(f => IsYear(Path.GetFileNameWithoutExtension(f)))
            .OrderBy(f => long.Parse(Path.GetFileNameWithoutExtension(f)))
            .LastOrDefault();
        if (newest == null)
            return null;
        string text = Read(newest).Trim().TrimEnd('@');
        return text.Substring(text.LastIndexOf('@') + 1);
    }
}
