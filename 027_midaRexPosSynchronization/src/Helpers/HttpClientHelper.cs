/*
 * Builds an HttpClient whose base address is the given URL with the given port, which asks for
 * JSON responses and can override the default timeout.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace midaRex.Pos.Synchronization.Helpers
{
    public static class HttpClientHelper
    {
        public static HttpClient CreateHttpClient(string url, int port, TimeSpan? timeout = null)
        {
            var uriBuilder = new UriBuilder(url) { Port = port };
            var httpClientHandler = new HttpClientHandler();
            var client = new HttpClient(httpClientHandler) { BaseAddress = uriBuilder.Uri };
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // With a null timeout, HttpClient keeps its built-in default.
            if (timeout != null)
            {
                client.Timeout = timeout.Value;
            }
            return client;
        }
    }
}
