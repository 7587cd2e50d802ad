/*
 * Implements IHttpClient by forwarding every call to the HttpClient held by HttpClientHolder, so
 * all instances share that one client and its settings.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common.Http;

namespace midaRex.Pos.Synchronization.Clients
{
    public class QuarimexHttpClient : IHttpClient
    {
        /// <summary>
        /// Reports the shared client's own timeout; DataSyncHttp uses this value only in its
        /// timeout message, not to set cancellation.
        /// </summary>
        public TimeSpan Timeout => HttpClientHolder.HttpClient.Timeout;

        public Task<HttpResponseMessage> GetAsync(Uri uri, CancellationToken token) =>
            HttpClientHolder.HttpClient.GetAsync(uri, token);

        public Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content) =>
            HttpClientHolder.HttpClient.PostAsync(uri, content);

        public Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content, CancellationToken token) =>
            HttpClientHolder.HttpClient.PostAsync(uri, content, token);
    }
}
