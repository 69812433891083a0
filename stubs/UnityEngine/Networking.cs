// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, its upload and download handlers and
// UnityWebRequestAsyncOperation; engine not available here). Real HTTP through one shared HttpClient,
// run in the background: SendWebRequest returns an operation a coroutine can yield on, done when the
// answer (or the failure) is in. A failure never throws into the game: it sets result and error.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        /// Content-Type sent when the request sets none.
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        private byte[] bytes;

        public byte[] data => bytes;
        /// The body as UTF-8 text ("" when there is none).
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public bool isDone { get; internal set; }

        internal void Receive(byte[] body) { bytes = body; isDone = true; }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT",
            kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private volatile bool done;
        private bool sent;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// Seconds; 0 waits as long as it takes.
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => done;
        [Obsolete("Use result")] public bool isNetworkError => result == Result.ConnectionError;
        [Obsolete("Use result")] public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }
        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Put(string uri, string bodyData) =>
            new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(),
                new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")));

        public static UnityWebRequest Post(string uri, string postData, string contentType) =>
            new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(),
                new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType });

        public void SetRequestHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public string GetRequestHeader(string name)
        {
            foreach (var h in headers)
                if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)) return h.Value;
            return null;
        }

        /// Starts the request in the background; yield the returned operation to wait for it.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
            sent = true;
            HttpRequestMessage message;
            try { message = BuildMessage(); }
            catch (Exception e)
            {
                Finish(Result.ConnectionError, 0, e.Message, null, op);
                return op;
            }
            Interlocked.Increment(ref inFlight);
            Task.Run(() => Run(message, op));
            return op;
        }

        private static int inFlight;

        /// The host's frames run faster than real time, so a frame waits (10 s at most) for the
        /// requests in flight: the network answers within a frame.
        internal static void WaitInFlight()
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (Volatile.Read(ref inFlight) > 0 && DateTime.UtcNow < until) Thread.Sleep(1);
        }

        private HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), new Uri(url));
            string contentType = null;
            foreach (var h in headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                string type = contentType ?? uploadHandler.contentType ?? "application/octet-stream";
                message.Content.Headers.TryAddWithoutValidation("Content-Type", type);
            }
            return message;
        }

        private async Task Run(HttpRequestMessage message, UnityWebRequestAsyncOperation op)
        {
            using var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                using var response = await client.SendAsync(message, cancel.Token).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                int code = (int)response.StatusCode;
                if (code >= 400)
                    Finish(Result.ProtocolError, code, $"HTTP/1.1 {code} {response.ReasonPhrase}", body, op);
                else
                    Finish(Result.Success, code, null, body, op);
            }
            catch (OperationCanceledException)
            {
                Finish(Result.ConnectionError, 0, "Request timeout", null, op);
            }
            catch (HttpRequestException e) when (e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound)
            {
                Finish(Result.ConnectionError, 0, "Cannot resolve destination host", null, op);
            }
            catch (Exception)
            {
                Finish(Result.ConnectionError, 0, "Cannot connect to destination host", null, op);
            }
            finally { message.Dispose(); Interlocked.Decrement(ref inFlight); }
        }

        private void Finish(Result outcome, long code, string errorText, byte[] body, UnityWebRequestAsyncOperation op)
        {
            result = outcome;
            responseCode = code;
            error = errorText;
            downloadHandler?.Receive(outcome == Result.ConnectionError ? null : body);
            done = true;          // volatile: everything above is visible once this is seen
            op.MarkDone();
        }

        public void Abort() { }

        public void Dispose()
        {
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }
    }
}
