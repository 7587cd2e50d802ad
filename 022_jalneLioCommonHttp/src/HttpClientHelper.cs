/*
 * Sends a request on an HttpClient through a caller-supplied delegate and returns the response
 * body as text, logging the start and the end under one request id. The absolute address is built
 * from BaseAddress, any key query value is masked for the log, and the delegate call is timed. Any
 * failure, including a non-success status, is rethrown as HttpRequestException.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Net.Http;
using System.Web;
using jalneLio.Common.Logging;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Http
{
	public static class HttpClientHelper
	{
		#region const

		/// <summary>
		/// Максимальная длина текста запроса и ответа в логе.
		/// </summary>
		private const int MaxLogLength = 1000;

		#endregion

		#region Variable

		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HttpClientHelper));

		#endregion

		#region Property

		/// <summary>
		/// Размер куска с телом Http запросов в логе.
		/// </summary>
		private static int HttpBodyInLogSize
		{
			get
			{
				// Read again on every access: the overridableAppSettings value wins whenever
				// GetValue returns non-null for it, otherwise appSettings is used, and int.Parse
				// throws if neither gives an integer string.
				return 
					int.Parse(
						ConfigHelper.Instance.GetValue("HttpBodyInLogSize", ConfigurationManager.GetSection("overridableAppSettings") as NameValueCollection) ??
						ConfigHelper.Instance.GetValue("HttpBodyInLogSize", ConfigurationManager.AppSettings));
			}
		}

		#endregion

		#region Method

		/// <summary>
		/// Отправляет запрос.
		/// </summary>
		/// <param name="client">Http клиент.</param> 
		/// <param name="requestId">ИД запроса (для логгирования).</param> 
		/// <param name="uri">URI относительный адрес для данного запроса.</param> 
		/// <param name="content">Содержимое тела запроса.</param>  
		/// <param name="send">Делегат отправки.</param>  
		/// <param name="json">Строка с json для лога.</param>  
		public static string Send(this HttpClient client, Guid requestId, string uri, HttpContent content, Func<HttpClient, string, HttpContent, HttpResponseMessage> send, string json = null)
		{
			var fullUri = new Uri(client.BaseAddress, uri);

			var queryParameters = HttpUtility.ParseQueryString(fullUri.Query);

			// The masked collection feeds only the log; the request itself still uses the original
			// uri, so for "v1/x?key=abc&a=1" the log shows key=fakeKey&a=1 while the server
			// receives key=abc.
			if (queryParameters["key"] != null)
			{
				queryParameters.Set("key", "fakeKey");
			}

			string jsonForLog = json?.Cut(HttpBodyInLogSize) ?? "null";
			string queryFakeKey = queryParameters.ToString().Cut(MaxLogLength);
			string queryDecode = HttpUtility.UrlDecode(queryFakeKey);

			Log.InfoFormat("Request with id={0} started.\r\nLength {1} B,  uri: {2}?{3}, body:\r\n{4}", requestId, content?.Headers?.ContentLength ?? 0, fullUri.GetLeftPart(UriPartial.Path), queryDecode, jsonForLog);
			
			var stopwatch = System.Diagnostics.Stopwatch.StartNew();
			
			string responseText;
			try
			{
				var response = send(client, uri, content);

				responseText = response.Content.ReadAsStringAsync().Result;
				// Logged before EnsureSuccessStatusCode so that the body of an error response is
				// still recorded.
				Log.InfoFormat("Request with id={0} completed for {4:g}. HttpCode={1}({2}), ResponseText={3} .", requestId, response.StatusCode, (int)response.StatusCode, responseText.Cut(MaxLogLength), stopwatch.Elapsed);

				response.EnsureSuccessStatusCode();
			}
			catch (Exception ex)
			{
				// When the failure wraps another exception, such as the AggregateException thrown
				// by a blocking .Result, the inner one is logged as a warning, while the new
				// exception keeps the whole original.
				if (ex.InnerException != null)
					Log.Warn(string.Format("Request with id={0} failed with inner exception.", requestId), ex.InnerException);
				throw new HttpRequestException(string.Format("Request with id={0} completed for {1:g} with error.", requestId, stopwatch.Elapsed), ex);
			}

			return responseText;
		}

		#endregion
	}
}
