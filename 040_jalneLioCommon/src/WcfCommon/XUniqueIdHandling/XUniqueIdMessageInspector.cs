/*
 * Carries an optional X-Unique-ID request header into logging for a WCF service. When a request
 * arrives it clears any earlier logging property. If the HTTP request has the header, it stores
 * the value in ThroughXUniqueId and pushes it as the XUniqueID log property. Before the reply it
 * resets ThroughXUniqueId and ThroughOrganizationId and disposes the pushed property; nothing is
 * added to the reply itself.
 */
using System;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using jalneLio.Common.Logging;

namespace jalneLio.Common.WcfCommon.XUniqueIdHandling
{
	public sealed class XUniqueIdMessageInspector : IDispatchMessageInspector
	{
		/// <summary>
		/// Kept per async flow, because a single inspector handles every request on its endpoint.
		/// </summary>
		private readonly AsyncLocal<System.IDisposable> pushedXUniqueIdProperty = new AsyncLocal<System.IDisposable>();
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(XUniqueIdMessageInspector));

		public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
		{
			SafeDisposePushedXUniqueIdProperty();
			// With no header nothing is pushed, so the slot stays null after the cleanup above.
			if (TryReadXUniqueId(request))
			{
				pushedXUniqueIdProperty.Value = Log.TryPushProperty("XUniqueID", ThroughXUniqueId.XUniqueId);
			}
			return null;
		}

		public void BeforeSendReply(ref Message reply, object correlationState)
		{
			ThroughXUniqueId.Reset();
			ThroughOrganizationId.Reset();
			SafeDisposePushedXUniqueIdProperty();
		}

		private void SafeDisposePushedXUniqueIdProperty()
		{
			if (pushedXUniqueIdProperty.Value == null) return;
			try
			{
				pushedXUniqueIdProperty.Value.Dispose();
				pushedXUniqueIdProperty.Value = null;
			}
			catch (ObjectDisposedException)
			{
				// очень странно получать ObjectDisposedException при удалении свойства контекста логирования
				pushedXUniqueIdProperty.Value = null;
			}
			catch
			{
				// ignored
			}
		}

		private static bool TryReadXUniqueId(Message request)
		{
			try
			{
				// Finds the HTTP request property by the type of its value rather than by its
				// name.
				var requestProp = request.Properties.FirstOrDefault(p => p.Value is HttpRequestMessageProperty);

				if (!(requestProp.Value is HttpRequestMessageProperty httpRequest))
				{
					return false;
				}

				// Header names are matched case-insensitively. Without a match ThroughXUniqueId is
				// left untouched.
				var xUniqueIdHeader = httpRequest.Headers.AllKeys.FirstOrDefault(k => "X-Unique-ID".Equals(k, StringComparison.OrdinalIgnoreCase));

				if (xUniqueIdHeader == null)
				{
					return false;
				}

				ThroughXUniqueId.XUniqueId = httpRequest.Headers[xUniqueIdHeader];
				return true;
			}
			catch (Exception e)
			{
				Log.Error("XUniqueId read failed.", e);
				return false;
			}
		}
	}
}
