// Stand-in for the game's PHP web API server and its game servers: an HttpListener on 127.0.0.1
// that answers one request at a time on a background thread (form and multipart POSTs, GET query
// strings), serves the uploaded files back, and TCP listeners on the game ports it hands out (world
// scenes and class rooms) that accept connections and hold them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    /// <summary>The parsed request: form fields (POST body and query string) and uploaded files.</summary>
    public class Req
    {
        public readonly Dictionary<string, string> Form = new Dictionary<string, string>();
        public readonly Dictionary<string, (string Name, byte[] Data)> Files = new Dictionary<string, (string, byte[])>();
        public string this[string key] => Form.TryGetValue(key, out var v) ? v ?? "" : "";
    }

    /// <summary>An answer with an HTTP status other than 200 (the game's RestClient sends those to Catch).</summary>
    public class Status { public int Code; public object Body; }

    public partial class WebServer : IDisposable
    {
        public Data Data { get; }
        /// <summary>The host the server binds and hands out as the game servers' ip.</summary>
        public string Host { get; } = "127.0.0.1";
        public int Port { get; private set; }
        public string BaseUrl => "http://" + Host + ":" + Port;
        /// <summary>How long a new class room stays "launching" (port "").</summary>
        public double RoomLaunchSeconds { get => Data.RoomLaunchSeconds; set => Data.RoomLaunchSeconds = value; }

        HttpListener http;
        readonly List<TcpListener> gameListeners = new List<TcpListener>();
        readonly Dictionary<string, TcpListener> roomListeners = new Dictionary<string, TcpListener>();
        readonly List<TcpClient> gameClients = new List<TcpClient>();
        readonly List<Socket> deadPorts = new List<Socket>();
        readonly Dictionary<string, Func<Req, object>> api = new Dictionary<string, Func<Req, object>>();
        readonly Random random = new Random();

        public WebServer()
        {
            Data = Data.LoadSeed();
            AddAccountRoutes();
            AddLearningRoutes();
        }

        /// <summary>Starts on that port (0: a free one) and opens the game ports of the servers that are up.</summary>
        public void Start(int port = 0)
        {
            for (int tries = 0; http == null; tries++)
            {
                var p = port != 0 ? port : FreePort();
                var l = new HttpListener();
                l.Prefixes.Add("http://" + Host + ":" + p + "/");
                try { l.Start(); http = l; Port = p; }
                catch (HttpListenerException) when (port == 0 && tries < 5) { }
            }
            lock (Data)
                foreach (var s in Data.Servers)
                    s.Port = s.Up ? Listen() : DeadPort();
            new Thread(Loop) { IsBackground = true, Name = "ServerStandIn" }.Start();
        }

        public void Stop()
        {
            try { http?.Stop(); http?.Close(); } catch (ObjectDisposedException) { }
            lock (gameClients)
            {
                foreach (var l in gameListeners.Concat(roomListeners.Values)) l.Stop();
                foreach (var d in deadPorts) d.Dispose();
                gameListeners.Clear(); roomListeners.Clear(); deadPorts.Clear();
            }
            DropGameClients();
        }

        public void Dispose() => Stop();

        /// <summary>Closes every accepted game connection (the game sees a dropped connection).</summary>
        public void DropGameClients()
        {
            lock (gameClients) { foreach (var c in gameClients) c.Close(); gameClients.Clear(); }
        }

        public int GameClientCount { get { lock (gameClients) return gameClients.Count; } }

        int FreePort()
        {
            var l = new TcpListener(IPAddress.Parse(Host), 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        /// <summary>A port of a server that is down: bound but not listening (refuses connections), held until Stop.</summary>
        int DeadPort()
        {
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            s.Bind(new IPEndPoint(IPAddress.Parse(Host), 0));
            lock (gameClients) deadPorts.Add(s);
            return ((IPEndPoint)s.LocalEndPoint).Port;
        }

        /// <summary>A game port (of a world server, or of a class room when room is given): a listener that accepts connections and reads and discards what comes.</summary>
        int Listen(string room = null)
        {
            var l = new TcpListener(IPAddress.Parse(Host), 0);
            l.Start();
            lock (gameClients) { if (room != null) roomListeners[room] = l; else gameListeners.Add(l); }
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var c = l.AcceptTcpClient();
                        lock (gameClients) gameClients.Add(c);
                        new Thread(() => Drain(c)) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { } // stopped
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)l.LocalEndpoint).Port;
        }

        void Drain(TcpClient c)
        {
            var buf = new byte[4096];
            try { var s = c.GetStream(); while (s.Read(buf, 0, buf.Length) > 0) { } } catch (Exception) { }
            lock (gameClients) gameClients.Remove(c);
            c.Close();
        }

        void CloseRoom(string code)
        {
            lock (gameClients) if (roomListeners.Remove(code, out var l)) l.Stop();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = http.GetContext(); } catch (Exception) { return; }
                try { lock (Data) Handle(ctx); }
                catch (Exception e) { try { Write(ctx, 500, "application/json", Json(No("server error: " + e.Message))); } catch (Exception) { } }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            var r = Parse(ctx.Request);
            byte[] file = null;
            if (path.StartsWith("/play/bucket/")) Data.Bucket.TryGetValue(path.Substring(13), out file);
            else if (path.StartsWith("/uploads/materi/")) Data.Materi.TryGetValue(path.Substring(16), out file);
            else if (path.StartsWith("/an/images/banner") && path.EndsWith(".png"))
            {
                var b = Data.Get(Data.Banners, path.Substring(17, path.Length - 21));
                if (b != null) Data.Bucket.TryGetValue(b.Image, out file);
            }
            else
            {
                Func<Req, object> h = null;
                if (path == "/an/getstatus.php") h = BannerStatus;
                else if (path == "/update2.html") h = _ => Data.Versions;
                else if (path.StartsWith("/play/api/")) api.TryGetValue(path.Substring(10), out h);
                if (h != null)
                {
                    var o = h(r);
                    if (o is Status st) Write(ctx, st.Code, "application/json", Json(st.Body));
                    else Write(ctx, 200, "application/json", Json(o));
                    return;
                }
                Write(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
                return;
            }
            if (file == null) Write(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
            else Write(ctx, 200, Path.GetExtension(path).ToLowerInvariant() switch
            {
                ".pdf" => "application/pdf", ".png" => "image/png", ".jpg" or ".jpeg" => "image/jpeg", ".json" => "application/json",
                _ => "application/octet-stream"
            }, file);
        }

        static byte[] Json(object o) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o));

        static void Write(HttpListenerContext ctx, int code, string type, byte[] body)
        {
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = type.StartsWith("text/") || type == "application/json" ? type + "; charset=utf-8" : type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static Req Parse(HttpListenerRequest q)
        {
            var r = new Req();
            AddUrlEncoded(r, q.Url.Query.TrimStart('?'));
            if (!q.HasEntityBody) return r;
            var ms = new MemoryStream();
            q.InputStream.CopyTo(ms);
            var body = ms.ToArray();
            var type = q.ContentType ?? "";
            var boundary = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
            if (type.StartsWith("multipart/form-data") && boundary.Success) ParseMultipart(r, body, boundary.Groups[1].Value);
            else AddUrlEncoded(r, Encoding.UTF8.GetString(body));
            return r;
        }

        static void AddUrlEncoded(Req r, string s)
        {
            foreach (var pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                r.Form[WebUtility.UrlDecode(i < 0 ? pair : pair[..i])] = i < 0 ? "" : WebUtility.UrlDecode(pair[(i + 1)..]);
            }
        }

        /// <summary>multipart/form-data: each part's headers name it; a part with a filename is a file.</summary>
        static void ParseMultipart(Req r, byte[] body, string boundary)
        {
            var sep = Encoding.ASCII.GetBytes("--" + boundary);
            var span = new ReadOnlySpan<byte>(body);
            int pos = span.IndexOf(sep);
            while (pos >= 0)
            {
                int start = pos + sep.Length;
                if (start + 1 >= body.Length || (body[start] == '-' && body[start + 1] == '-')) break;
                start += 2;
                int len = span[start..].IndexOf(sep);
                if (len < 0) break;
                int next = start + len;
                int head = span[start..next].IndexOf("\r\n\r\n"u8);
                if (head < 0) break;
                var headers = Encoding.UTF8.GetString(body, start, head);
                int dataStart = start + head + 4, dataLen = Math.Max(0, next - 2 - dataStart);
                var data = span.Slice(dataStart, dataLen).ToArray();
                var name = Regex.Match(headers, "(?<![a-z])name=\"([^\"]*)\"").Groups[1].Value;
                var filename = Regex.Match(headers, "filename=\"([^\"]*)\"");
                if (filename.Success) r.Files[name] = (filename.Groups[1].Value, data);
                else r.Form[name] = Encoding.UTF8.GetString(data);
                pos = next;
            }
        }

        // ---- answers ----

        public static string Stamp(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>{result, message} followed by the fields of rest.</summary>
        static JObject Answer(string result, string message, object rest)
        {
            var o = new JObject { ["result"] = result, ["message"] = message ?? "" };
            if (rest != null) o.Merge(JObject.FromObject(rest));
            return o;
        }

        static JObject Ok(object rest = null, string message = "") => Answer("success", message, rest);
        static JObject No(string message, object rest = null) => Answer("failed", message, rest);

        /// <summary>A stored upload's name: the file's own name with spaces and slashes replaced, prefixed to stay unique.</summary>
        static string FileName(string prefix, string original)
        {
            var name = Path.GetFileName(original ?? "");
            return prefix + "_" + (name == "" ? "file" : Regex.Replace(name, @"[\s#]+", "_"));
        }
    }
}
