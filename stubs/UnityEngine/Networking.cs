// Stand-in for UnityEngine.Networking (UnityWebRequest, UnityWebRequestTexture, DownloadHandler,
// DownloadHandlerTexture) and the legacy WWW and WWWForm: real HTTP with HttpClient. The request is
// sent when SendWebRequest is called and has finished by the next frame, so runs are repeatable.
// Setting GAME_WEB (e.g. http://127.0.0.1:5000) sends every request for an `*.example` host there,
// path and query kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, string value)> fields = new List<(string, string)>();
        readonly List<(string name, byte[] data, string file, string mime)> files = new List<(string, byte[], string, string)>();
        readonly string boundary = "----unity" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => fields.Add((fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            files.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + boundary
        };

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(f.value))));
                var ms = new System.IO.MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                    W($"--{boundary}\r\nContent-Disposition: form-data; name=\"{f.name}\"\r\n\r\n{f.value}\r\n");
                foreach (var f in files)
                {
                    W($"--{boundary}\r\nContent-Disposition: form-data; name=\"{f.name}\"; filename=\"{f.file}\"\r\nContent-Type: {f.mime}\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W($"--{boundary}--\r\n");
                return ms.ToArray();
            }
        }
    }

    /// <summary>The legacy download: GET at construction, done when first yielded on.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;
        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            request.SendWebRequest();
        }
        public override bool keepWaiting => false;
        public bool isDone => true;
        public string url => request.url;
        public string error => request.result == Networking.UnityWebRequest.Result.Success ? null : request.error;
        public string text => request.downloadHandler.text;
        public byte[] bytes => request.downloadHandler.data;
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2) { name = System.IO.Path.GetFileName(new Uri(url).AbsolutePath) };
                return t.LoadImage(bytes) ? t : null;
            }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// Every request here fails as a connection error after 20 seconds, while Unity's default
        /// timeout of 0 means it waits without limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        byte[] body;
        string contentType;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => result != Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
        public static UnityWebRequest Post(string uri, WWWForm form) =>
            new UnityWebRequest { url = uri, method = "POST", body = form.data, contentType = form.headers["Content-Type"] };
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var kv in formFields) form.AddField(kv.Key, kv.Value);
            return Post(uri, form);
        }

        /// <summary>Where a URL really goes: `*.example` hosts to the GAME_WEB base when it is set.</summary>
        public static string Route(string u)
        {
            var target = Environment.GetEnvironmentVariable("GAME_WEB");
            if (string.IsNullOrEmpty(target) || !Uri.TryCreate(u, UriKind.Absolute, out var uri) || !uri.Host.EndsWith(".example")) return u;
            return target.TrimEnd('/') + uri.PathAndQuery;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), Route(url));
                if (body != null)
                {
                    msg.Content = new ByteArrayContent(body);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using var resp = client.Send(msg);
                responseCode = (long)resp.StatusCode;
                downloadHandler.Receive(resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                if (downloadHandler is DownloadHandlerTexture dt && dt.texture != null) dt.texture.name = System.IO.Path.GetFileName(new Uri(url).AbsolutePath);
                if (responseCode >= 400) { result = Result.ProtocolError; error = $"HTTP/1.1 {responseCode} {resp.ReasonPhrase}"; }
                else result = Result.Success;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
                downloadHandler.Receive(new byte[0]);
            }
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        /// <summary>
        /// Nothing is freed here, while Unity's Dispose releases the native request and its
        /// download handler.
        /// </summary>
        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
        internal virtual void Receive(byte[] bytes) => data = bytes;
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        internal override void Receive(byte[] bytes)
        {
            base.Receive(bytes);
            var t = new Texture2D(2, 2);
            texture = t.LoadImage(bytes) ? t : null;
        }
        /// <summary>
        /// A request whose handler is not a DownloadHandlerTexture gives null here, while Unity
        /// throws an InvalidOperationException for the wrong kind of handler.
        /// </summary>
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() };
    }
}
