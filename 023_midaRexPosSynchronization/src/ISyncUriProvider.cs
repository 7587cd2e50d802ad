/*
 * Contract for building synchronization request URIs from a changeable base host and port,
 * addressed by controller method name or method type, with optional query parameters.
 */
using System;
using System.Collections.Specialized;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Versioning;

namespace midaRex.Pos.Synchronization
{
	public interface ISyncUriProvider
	{
		void UpdateBaseUri(string host, int port);

		Uri GetUri(string controllerMethodName, NameValueCollection parameters = null);

		Uri GetUri(MethodType methodType, NameValueCollection parameters = null);

		Uri GetUri(Uri baseUri, MethodType methodType, NameValueCollection parameters = null);

		Uri BaseUri { get; }
	}
}
