/*
 * Implements IHttpClient by forwarding every call to HttpClientHolder.HttpClient. That property is
 * read anew on each call, so requests use whatever instance the holder exposes at that moment
 * rather than one captured earlier. The simple overloads call the HttpClient convenience methods
 * directly. The overloads that take a header dictionary build an HttpRequestMessage, attach the
 * headers through ApplyRequestHeaders and send it with SendAsync.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common.Http;

namespace midaRex.Pos.Synchronization.Clients
{
	/// <summary>
	/// Клиент, который в любой момент может быть заменен на другой (для перезагрузки настроек сервера)
	/// </summary>
	public class PosHttpClient : IHttpClient
	{
		/// <summary>
		/// Reports the timeout of the holder's current client, so the value follows whichever
		/// instance the holder exposes.
		/// </summary>
		public System.TimeSpan Timeout => HttpClientHolder.HttpClient.Timeout;

        public Task<HttpResponseMessage> GetAsync(System.Uri uri, CancellationToken token)
		{
			return HttpClientHolder.HttpClient.GetAsync(uri, token);
		}

		public Task<HttpResponseMessage> PostAsync(System.Uri uri, HttpContent content)
		{
			return HttpClientHolder.HttpClient.PostAsync(uri, content);
		}

		public Task<HttpResponseMessage> PostAsync(string url, HttpContent content)
		{
			return HttpClientHolder.HttpClient.PostAsync(url, content);
		}

		public Task<HttpResponseMessage> PostAsync(System.Uri uri, HttpContent content, CancellationToken token)
		{
			return HttpClientHolder.HttpClient.PostAsync(uri, content, token);
		}

		/// <summary>
		/// Headers go on a per-request message rather than on the shared client's default headers,
		/// so they affect only this call.
		/// </summary>
		public Task<HttpResponseMessage> PostAsync(System.Uri uri, HttpContent content, IReadOnlyDictionary<string, string> requestHeaders, CancellationToken token)
		{
			var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, uri)
			{
				Content = content
			};

			ApplyRequestHeaders(request, requestHeaders);
			return HttpClientHolder.HttpClient.SendAsync(request, token);
		}

		public Task<HttpResponseMessage> PutAsync(System.Uri uri, HttpContent content, IReadOnlyDictionary<string, string> requestHeaders, CancellationToken token)
		{
			var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Put, uri)
			{
				Content = content
			};

			ApplyRequestHeaders(request, requestHeaders);
			return HttpClientHolder.HttpClient.SendAsync(request, token);
		}

		public Task<HttpResponseMessage> GetAsync(System.Uri uri, IReadOnlyDictionary<string, string> requestHeaders, CancellationToken token)
		{
			var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, uri);
			ApplyRequestHeaders(request, requestHeaders);
			return HttpClientHolder.HttpClient.SendAsync(request, token);
		}

		public Task<HttpResponseMessage> DeleteAsync(System.Uri uri, IReadOnlyDictionary<string, string> requestHeaders, CancellationToken token)
		{
			var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Delete, uri);
			ApplyRequestHeaders(request, requestHeaders);
			return HttpClientHolder.HttpClient.SendAsync(request, token);
		}

		/// <summary>
		/// Copies each pair onto the request headers without format validation, and a null
		/// dictionary adds nothing. The TryAdd result is ignored, so a name the request header
		/// collection refuses is dropped without error. A content header such as Content-Type is
		/// one example.
		/// </summary>
		private static void ApplyRequestHeaders(HttpRequestMessage request, IReadOnlyDictionary<string, string> requestHeaders)
		{
			if (requestHeaders == null)
			{
				return;
			}

			foreach (var pair in requestHeaders)
			{
				request.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
			}
		}
    }
}
