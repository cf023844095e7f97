// Stand-in for UnityEngine.Networking (Unity engine): UnityWebRequest doing real HTTP through System.Net.Http; completes at the start of the next frame, which waits for the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbDELETE = "DELETE";

        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
        private Dictionary<string, string> _responseHeaders;
        private UnityWebRequestAsyncOperation _operation;
        private Task<(long code, byte[] body, Dictionary<string, string> headers, string error)> _task;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.ToString(); } }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public float downloadProgress { get { return isDone ? 1f : _task != null ? 0.5f : 0f; } }
        public ulong downloadedBytes { get; private set; }
        public ulong uploadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }

        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }

        // A form-encoded body, as the engine sends a string post.
        public static UnityWebRequest Post(string uri, string postData)
        {
            var body = string.IsNullOrEmpty(postData) ? null : System.Text.Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData));
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = "application/x-www-form-urlencoded" });
        }

        public static string EscapeURL(string s) { return s == null ? null : System.Net.WebUtility.UrlEncode(s); }

        public void SetRequestHeader(string name, string value) { _requestHeaders[name] = value; }

        [Obsolete("UnityWebRequest.Send is deprecated. Use SendWebRequest instead.")]
        public AsyncOperation Send() { return SendWebRequest(); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            _operation = new UnityWebRequestAsyncOperation(this);
            var body = uploadHandler?.data;
            var contentType = uploadHandler?.contentType;
            var headers = new Dictionary<string, string>(_requestHeaders);
            var target = url;
            var verb = method;
            int seconds = timeout;
            _task = Task.Run(() => Perform(target, verb, body, contentType, headers, seconds));
            Engine.Poll(() =>
            {
                // Game time is simulated: the next frame waits for the answer (bounded by the timeout, else a minute),
                // so a request sent in one frame completes at the start of the next.
                if (!_task.IsCompleted) _task.Wait(TimeSpan.FromSeconds(seconds > 0 ? seconds : 60));
                if (!_task.IsCompleted) return false;
                Finish(_task.Result);
                return true;
            }, _operation);
            return _operation;
        }

        private static async Task<(long, byte[], Dictionary<string, string>, string)> Perform(string url, string verb, byte[] body, string contentType, Dictionary<string, string> headers, int seconds)
        {
            try
            {
                var u = new Uri(url);
                if (u.IsFile)
                {
                    return File.Exists(u.LocalPath) ? (200L, File.ReadAllBytes(u.LocalPath), new Dictionary<string, string>(), (string)null)
                                                    : (0L, new byte[0], new Dictionary<string, string>(), "Cannot connect to destination host");
                }
                using (var msg = new HttpRequestMessage(new HttpMethod(verb), u))
                using (var cts = seconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(seconds)) : new CancellationTokenSource())
                {
                    if (body != null)
                    {
                        msg.Content = new ByteArrayContent(body);
                        if (!string.IsNullOrEmpty(contentType)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    foreach (var h in headers)
                    {
                        if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            if (msg.Content == null) msg.Content = new ByteArrayContent(new byte[0]);
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (var resp = await _client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                    {
                        var data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        var rh = new Dictionary<string, string>();
                        foreach (var h in resp.Headers) rh[h.Key] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) rh[h.Key] = string.Join(", ", h.Value);
                        long code = (long)resp.StatusCode;
                        string err = code >= 400 ? "HTTP/1.1 " + code + " " + resp.ReasonPhrase : null;
                        return (code, data, rh, err);
                    }
                }
            }
            catch (OperationCanceledException) { return (0L, new byte[0], null, "Request timeout"); }
            catch (Exception e) { return (0L, new byte[0], null, "Cannot connect to destination host (" + e.Message + ")"); }
        }

        private void Finish((long code, byte[] body, Dictionary<string, string> headers, string error) r)
        {
            responseCode = r.code;
            error = r.error;
            _responseHeaders = r.headers;
            isNetworkError = r.code == 0;
            downloadedBytes = (ulong)(r.body?.Length ?? 0);
            uploadedBytes = (ulong)(uploadHandler?.data?.Length ?? 0);
            if (!isNetworkError) downloadHandler?.Receive(r.body, url);
            isDone = true;
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return GetTexture(uri, false); }
        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) { return GetAssetBundle(uri, 0u); }
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null); }
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) { return GetAssetBundle(uri, crc); }
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) { return GetAssetBundle(uri, crc); }
    }
}
