/*
 * Keeps a base URI that can be updated from a host and port, and builds request URIs from a
 * controller method name and optional query parameters.
 */
using System;
using System.Collections.Specialized;

namespace midaRex.Pos.Synchronization
{
	public interface ISyncUriProvider
	{
		void UpdateBaseUri(string host, int port);
		Uri GetUri(string controllerMethodName, NameValueCollection parameters = null);
		Uri BaseUri { get; }
	}
}
