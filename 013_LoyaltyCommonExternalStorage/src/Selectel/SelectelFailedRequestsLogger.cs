/*
 * Logs the details of failed storage requests to a dedicated named logger. Log writes the request
 * summary and then the response status and version as warnings. Error forwards an exception.
 */
using System;
using System.Net.Http;
using jalneLio.Common.Logging;

namespace Loyalty.Common.ExternalStorage.Selectel
{
	internal sealed class SelectelFailedRequestsLogger
	{
		private static readonly ILog Logger = DaldeZaLogManager.GetLogger("failedImageUploadRequests");

		public void Log(string request, HttpResponseMessage response)
		{
			LogHttpMessage(typeof(HttpRequestMessage), request);
			LogResponse(response);
		}

		public void Error(string message, Exception exception)
		{
			Logger.Error(message, exception);
		}

		private void LogHttpMessage(Type type, string info)
		{
			Logger.WarnFormat("Selectel: {0}:\n{1}", type, string.IsNullOrEmpty(info) ? "Empty" : info);
		}

		private void LogResponse(HttpResponseMessage message)
		{
			try
			{
				// SendRequestAsync passes null here when the exception came before any response
				// arrived.
				if(message == null)
				{
					Logger.WarnFormat("Selectel: HttpResponseMessage is null");
					return;
				}

				var response = $"StatusCode: {(int)message.StatusCode} ({message.StatusCode}), Version: {message.Version}";

				LogHttpMessage(message.GetType(), response);
			}
			catch(Exception e)
			{
				Logger.Error("Selectel: LogFullHttpMessage exception for HttpResponseMessage", e);
			}
		}
	}
}
