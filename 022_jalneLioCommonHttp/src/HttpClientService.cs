/*
 * Base for services that post JSON to one HTTP endpoint and read JSON back. The constructor
 * prepares an HttpClient with the endpoint as its base address and, optionally, a proxy. Post
 * serializes the request, sends it through HttpClientHelper.Send and deserializes the reply. The
 * overload that takes an error code maps failures to ApiException.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using jalneLio.Common.Logging;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Http
{
    public abstract class HttpClientService
    {
        private readonly HttpClient httpClient;
        private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(HttpClientService));

        protected bool IsInitialized => httpClient != null;

        protected HttpClientService(string url, string httpProxyHost = null, string httpProxyPort = null)
        {
            // A malformed or relative url only logs a warning and leaves httpClient null, so the
            // problem surfaces later, when Post is called.
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                httpClient = CreateHttpClient(url, httpProxyHost, httpProxyPort);
            }
            else
            {
                log.Warn("Service initialization failed: url '" + url + "' is not well formed");
            }
        }

        private static HttpClient CreateHttpClient(string url, string httpProxyHost, string httpProxyPort)
        {
            HttpClient client;

            // A proxy is used only when both host and port are non-blank; the handler is passed
            // with disposeHandler true, so disposing the client also disposes the handler.
            if (!string.IsNullOrWhiteSpace(httpProxyHost) && !string.IsNullOrWhiteSpace(httpProxyPort))
            {
                var proxy = new WebProxy()
                {
                    Address = new Uri($"http://{httpProxyHost}:{httpProxyPort}"),
                    BypassProxyOnLocal = false
                };

                client = new HttpClient(
                    new HttpClientHandler()
                    {
                        Proxy = proxy
                    },
                    true);
            }
            else
            {
                client = new HttpClient();
            }

            client.BaseAddress = new Uri(url);

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            return client;
        }

        private static (string, HttpContent) ConvertDataToHttpContent<TU>(TU data)
            where TU : class
        {
            var json = JsonConvert.SerializeObject(data);
            // The JSON string is returned alongside the content so that Send can log the body
            // without reading the content stream.
            return (
                json,
                new StringContent(json, Encoding.UTF8, "application/json")
            );
        }

        protected TResponse Post<TResponse, TRequest>(string uri, TRequest data)
            where TResponse : class
            where TRequest : class
        {
            // Checked outside the try, so this InvalidOperationException reaches callers
            // unwrapped.
            if (httpClient == null)
                throw new InvalidOperationException("HttpClient is not initialized. Check service initialization logs for more info.");

            var requestId = Guid.NewGuid();
            string jsonResul;

            try
            {
                (var json, var content) = ConvertDataToHttpContent(data);
                jsonResul = httpClient.Send(requestId, uri, content, (fClient, fUri, fContent) =>
                {
                    return fClient.PostAsync(fUri, fContent).Result;
                }, json);
            }
            catch (Exception e)
            {
                // Failures from serialization or Send are wrapped with the relative uri in the
                // message; deserialization below sits outside this wrapping.
                throw new Exception("Cannot process request to " + uri + ".", e);
            }

            return JsonConvert.DeserializeObject<TResponse>(jsonResul);
        }

      
        protected T Post<T, TU>(string uri, TU data, Enum errorCode) where T : class where TU : class
        {
            try
            {
                return Post<T, TU>(uri, data);
            }
            
            catch (InvalidOperationException e)
            {
                // The uninitialized-client InvalidOperationException passes through; other
                // exceptions become ApiException with the caught message, which for Send failures
                // is the "Cannot process request" text, and errorCode cast to ErrorCodes.
                throw e;
            }
            catch (Exception e)
            {
                throw new ApiException(e.Message, (ErrorCodes)errorCode);
            }
        }
    }
}
