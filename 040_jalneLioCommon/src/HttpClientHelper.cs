/*
 * Wraps a caller-supplied send delegate with logging: it logs the resolved path and query (any
 * "key" value masked, length capped) under the request id, runs the delegate, then logs the body,
 * status and elapsed time before throwing on a non-success status.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Web;
using jalneLio.Common.Logging;

namespace jalneLio.Common
{
	public static class HttpClientHelper
	{
		public static string Send(this HttpClient client, Guid requestId, string uri, HttpContent content, Func<HttpClient, string, HttpContent, HttpResponseMessage> send)
		{
			var fullUri = new Uri(client.BaseAddress, uri);
			var queryParameters = HttpUtility.ParseQueryString(fullUri.Query);
			if (queryParameters["key"] != null)
			{
				// The mask applies only to this parsed copy used for logging; send still receives
				// the unmodified uri.
				queryParameters.Set("key", "fakeKey");
			}

			Log.InfoFormat("Request with id={0} started. URI={1}?{2} .",
				requestId,
				fullUri.AbsolutePath,
				HttpUtility.UrlDecode(queryParameters.ToString().Cut(MaxLogLength)));

			string responseText;
			var sw = Stopwatch.StartNew();
			try
			{
				var result = send(client, uri, content);
				// The body is read before EnsureSuccessStatusCode, so error responses are logged
				// too.
				responseText = result.Content.ReadAsStringAsync().Result;
				Log.InfoFormat("Request with id={0} completed for {4:g}. HttpCode={1}({2}), ResponseText={3} .",
					requestId, result.StatusCode, (int)result.StatusCode, responseText.Cut(MaxLogLength), sw.Elapsed);
				result.EnsureSuccessStatusCode();
			}
			catch (Exception ex)
			{
				// Every failure, including a non-success status, is rethrown wrapped with the id
				// and elapsed time.
				if (ex.InnerException != null)
				{
					Log.Warn(string.Format("Request with id={0} failed with inner exception.", requestId), ex.InnerException);
				}

				throw new HttpRequestException(string.Format("Request with id={0} completed for {1:g} with error.", requestId, sw.Elapsed), ex);
			}

			return responseText;
		}

		private const int MaxLogLength = 1000;
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (HttpClientHelper));
	}
}
