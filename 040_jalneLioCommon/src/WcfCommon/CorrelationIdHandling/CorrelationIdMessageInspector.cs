/*
 * Tags each incoming service request with a correlation id for logging and echoes that id in the
 * reply. On receipt it clears any leftover logging property, makes sure ThroughCorrelationId holds
 * a value, and pushes that value as the correlationId log property. Before the reply it writes the
 * id into the HTTP response headers, resets ThroughCorrelationId and ThroughOrganizationId, and
 * disposes the pushed property.
 */
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using jalneLio.Common.Logging;

namespace jalneLio.Common.WcfCommon.CorrelationIdHandling
{
	public sealed class CorrelationIdMessageInspector : IDispatchMessageInspector
	{
		/// <summary>
		/// Kept per async flow, since one inspector instance serves every request on its endpoint.
		/// </summary>
		private readonly AsyncLocal<System.IDisposable> pushedCorrelationIdProperty = new AsyncLocal<System.IDisposable>();
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(CorrelationIdMessageInspector));

		public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
		{
			// Drops a property that an earlier request in this flow left behind when its reply
			// step did not run.
			SafeDisposePushedCorrelationIdProperty();
			ThroughCorrelationId.GenerateCorrelationIdIfEmpty();
			pushedCorrelationIdProperty.Value = Log.TryPushProperty("correlationId", ThroughCorrelationId.CorrelationIdString);
			return null;
		}

		public void BeforeSendReply(ref Message reply, object correlationState)
		{
			if(reply.Properties.TryGetValue(HttpResponseMessageProperty.Name, out var prop))
			{
				var httpResponse = prop as HttpResponseMessageProperty;
				// A correlationId header that is already present is kept as is.
				if (httpResponse!=null && httpResponse.Headers["correlationId"] == null)
				{
					httpResponse.Headers.Add("correlationId", ThroughCorrelationId.CorrelationIdString);
				}
			}
			else
			{
				// The reply has no HTTP response property yet, so one is created to carry the
				// header.
				var httpResponse = new HttpResponseMessageProperty();
				httpResponse.Headers.Add("correlationId", ThroughCorrelationId.CorrelationIdString);
				reply.Properties.Add(HttpResponseMessageProperty.Name, httpResponse);
			}

			ThroughCorrelationId.Reset();
			ThroughOrganizationId.Reset();
			SafeDisposePushedCorrelationIdProperty();
		}

		/// <summary>
		/// Swallows every exception so that a failed dispose cannot break the request. On
		/// ObjectDisposedException the slot is still cleared, so the next call does not try again.
		/// </summary>
		private void SafeDisposePushedCorrelationIdProperty()
		{
			if (pushedCorrelationIdProperty.Value == null) return;
			try
			{
				pushedCorrelationIdProperty.Value.Dispose();
				pushedCorrelationIdProperty.Value = null;
			}
			catch (System.ObjectDisposedException)
			{
				// очень странно получать ObjectDisposedException при удалении свойства контекста логирования
				pushedCorrelationIdProperty.Value = null;
			}
			catch
			{
				// ignored
			}
		}
	}
}
