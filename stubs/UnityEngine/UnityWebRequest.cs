// Stand-in for the Unity engine's web requests: a real HTTP POST. The setting WEB_REQUEST_BASE
// (for example http://127.0.0.1:8642) replaces the scheme, host and port of every request's URL
// and keeps its path. A request is done within the frame that sends it, so a run does not depend
// on the network's speed.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient client = new HttpClient();

        private HttpRequestMessage request;

        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            string webBase = Environment.GetEnvironmentVariable("WEB_REQUEST_BASE");
            if (!string.IsNullOrEmpty(webBase))
            {
                uri = new Uri(new Uri(webBase), new Uri(uri).PathAndQuery).ToString();
            }
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
            request.Content = new StringContent(postData, Encoding.UTF8, contentType);
            return new UnityWebRequest { request = request };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using HttpResponseMessage response = client.Send(request);
                downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                if (response.IsSuccessStatusCode)
                {
                    result = Result.Success;
                }
                else
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() => request.Dispose();
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
