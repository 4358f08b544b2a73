// Stand-in for Unity's web request: sends the request for real through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UploadHandlerRaw
    {
        internal readonly byte[] data;
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public class DownloadHandlerBuffer { public string text; }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// There are only two values, so a request not yet sent reads Error; Unity's Result also
        /// has InProgress and three error kinds.
        /// </summary>
        public enum Result { Error, Success }

        static readonly HttpClient client = new();
        readonly string url, method;
        readonly Dictionary<string, string> headers = new();
        public UploadHandlerRaw uploadHandler;
        public DownloadHandlerBuffer downloadHandler;
        public Result result;
        public string error;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        // Sends at once and waits for the reply; the coroutine goes on in the next frame.
        public object SendWebRequest()
        {
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), url) { Content = new ByteArrayContent(uploadHandler.data) };
                foreach (var (name, value) in headers)
                    if (!message.Headers.TryAddWithoutValidation(name, value)) message.Content.Headers.TryAddWithoutValidation(name, value);
                using var response = client.Send(message);
                downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                response.EnsureSuccessStatusCode();
                result = Result.Success;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            return null;
        }

        /// <summary>
        /// Frees nothing, unlike Unity, which releases the native request.
        /// </summary>
        public void Dispose() { }
    }
}
