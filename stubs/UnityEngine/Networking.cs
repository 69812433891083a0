// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, its upload and download handlers and
// UnityWebRequestAsyncOperation; engine not available here). Real HTTP through one shared HttpClient,
// run in the background: SendWebRequest returns an operation a coroutine can yield on, done when the
// answer (or the failure) is in. A failure never throws into the game: it sets result and error.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        internal byte[] bytes;

        /// The body as UTF-8 text ("" when there is none).
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private static int inFlight;

        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private bool sent;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public void SetRequestHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// Starts the request in the background; yield the returned operation to wait for it.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
            sent = true;
            HttpRequestMessage message;
            try { message = BuildMessage(); }
            catch (Exception e)
            {
                Finish(Result.ConnectionError, e.Message, null, op);
                return op;
            }
            Interlocked.Increment(ref inFlight);
            Task.Run(() => Run(message, op));
            return op;
        }

        /// The host's frames run faster than real time, so a frame waits (10 s at most) for the
        /// requests in flight: the network answers within a frame.
        internal static void WaitInFlight()
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (Volatile.Read(ref inFlight) > 0 && DateTime.UtcNow < until) Thread.Sleep(1);
        }

        private HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method ?? "GET"), new Uri(url));
            string contentType = null;
            foreach (var h in headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/octet-stream");
            }
            return message;
        }

        private async Task Run(HttpRequestMessage message, UnityWebRequestAsyncOperation op)
        {
            try
            {
                using var response = await client.SendAsync(message).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                int code = (int)response.StatusCode;
                if (code >= 400)
                    Finish(Result.ProtocolError, $"HTTP/1.1 {code} {response.ReasonPhrase}", body, op);
                else
                    Finish(Result.Success, null, body, op);
            }
            catch (HttpRequestException e) when (e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound)
            {
                Finish(Result.ConnectionError, "Cannot resolve destination host", null, op);
            }
            catch (Exception)
            {
                Finish(Result.ConnectionError, "Cannot connect to destination host", null, op);
            }
            finally { message.Dispose(); Interlocked.Decrement(ref inFlight); }
        }

        private void Finish(Result outcome, string errorText, byte[] body, UnityWebRequestAsyncOperation op)
        {
            result = outcome;
            error = errorText;
            if (downloadHandler != null) downloadHandler.bytes = body;
            op.MarkDone();   // volatile: everything above is visible once this is seen
        }

        public void Dispose() { }
    }
}
