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

        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
        private UnityWebRequestAsyncOperation _operation;
        private Task<(long code, byte[] body, string error)> _task;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        /// <summary>
        /// While the request is in flight this reports a fixed 0.5, not the fraction of bytes
        /// received as in Unity; it becomes 1 only once Finish has run.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : _task != null ? 0.5f : 0f; } }
        public ulong downloadedBytes { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }

        public static string EscapeURL(string s) { return s == null ? null : System.Net.WebUtility.UrlEncode(s); }

        public void SetRequestHeader(string name, string value) { _requestHeaders[name] = value; }

        [Obsolete("Use SendWebRequest.")]
        public AsyncOperation Send() { return SendWebRequest(); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null) throw new InvalidOperationException("This UnityWebRequest was already sent.");
            _operation = new UnityWebRequestAsyncOperation();
            var body = uploadHandler?.data;
            var headers = new Dictionary<string, string>(_requestHeaders);
            var target = url;
            var verb = method;
            int seconds = timeout;
            _task = Task.Run(() => Perform(target, verb, body, headers, seconds));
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

        private static async Task<(long, byte[], string)> Perform(string url, string verb, byte[] body, Dictionary<string, string> headers, int seconds)
        {
            try
            {
                var u = new Uri(url);
                if (u.IsFile)
                {
                    return File.Exists(u.LocalPath) ? (200L, File.ReadAllBytes(u.LocalPath), (string)null)
                                                    : (0L, new byte[0], "No file at " + u.LocalPath);
                }
                using (var msg = new HttpRequestMessage(new HttpMethod(verb), u))
                using (var cts = seconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(seconds)) : new CancellationTokenSource())
                {
                    if (body != null) msg.Content = new ByteArrayContent(body);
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
                        long code = (long)resp.StatusCode;
                        string err = code >= 400 ? "HTTP/1.1 " + code + " " + resp.ReasonPhrase : null;
                        return (code, data, err);
                    }
                }
            }
            catch (OperationCanceledException) { return (0L, new byte[0], "Timed out after " + seconds + " s"); }
            catch (Exception e) { return (0L, new byte[0], "Connection failed: " + e.Message); }
        }

        private void Finish((long code, byte[] body, string error) r)
        {
            responseCode = r.code;
            error = r.error;
            isNetworkError = r.code == 0;
            downloadedBytes = (ulong)(r.body?.Length ?? 0);
            if (!isNetworkError) downloadHandler?.Receive(r.body, url);
            isDone = true;
        }

        /// <summary>
        /// Only the handlers are disposed here, and a request still running is not cancelled,
        /// whereas Unity's Dispose also aborts a request in progress.
        /// </summary>
        public void Dispose()
        {
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null); }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null); }
        /// <summary>
        /// The hash argument is ignored in this stub, so there is no version-based cache lookup as
        /// in Unity; the call does exactly what the crc-only overload does.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) { return GetAssetBundle(uri, crc); }
    }
}
