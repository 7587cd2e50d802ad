/*
 * Adds CORS and correlation headers to each reply of a service endpoint. Requests pass through
 * untouched. Before the reply it takes the message's HTTP response property, creating and
 * attaching one if absent, then writes Access-Control-Allow-Origin with the configured origin and
 * the current correlationId.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using jalneLio.Common.Logging;

namespace jalneLio.Common.WcfCommon.CorsHandling
{
	public class CorsMessageInspector : IDispatchMessageInspector
	{
		private const string OriginHttpHeader = "Access-Control-Allow-Origin";
		private readonly string allowedOrigin;

		public CorsMessageInspector(string allowedOrigin)
		{
			this.allowedOrigin = allowedOrigin;
		}

		public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
		{
			return null;
		}

		public void BeforeSendReply(ref Message reply, object correlationState)
		{
			HttpResponseMessageProperty httpResponseProperty;
			if (reply.Properties.TryGetValue(HttpResponseMessageProperty.Name, out var prop))
			{
				// A direct cast, so a property under this name that has another type throws
				// InvalidCastException.
				httpResponseProperty = (HttpResponseMessageProperty)prop;
			}
			else
			{
				httpResponseProperty = new HttpResponseMessageProperty();
				reply.Properties.Add(HttpResponseMessageProperty.Name, httpResponseProperty);
			}

			// Both headers are added on each reply, whatever Origin the request sent.
			httpResponseProperty.Headers.Add(OriginHttpHeader, allowedOrigin);
			httpResponseProperty.Headers.Add("correlationId", ThroughCorrelationId.CorrelationIdString);
		}
	}
}
