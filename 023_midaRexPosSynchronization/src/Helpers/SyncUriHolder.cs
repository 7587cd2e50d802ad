/*
 * Forwards every call to one lazily created SyncUrlProvider shared through a static field. All
 * holder instances therefore see the same base URI, and updating it through one updates it for
 * all.
 */
using System;
using System.Collections.Specialized;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Versioning;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Helpers
{
	public sealed class SyncUriHolder: ISyncUriProvider
	{
		private static readonly Lazy<SyncUrlProvider> LazySyncUrlProvider = new Lazy<SyncUrlProvider>(() => new SyncUrlProvider());
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(SyncUriHolder));

		public static ISyncUriProvider Instance => LazySyncUrlProvider.Value;

		/// <summary>
		/// Null until UpdateBaseUri has been called; until then, GetUri calls throw.
		/// </summary>
		public Uri? BaseUri => Instance.BaseUri;

		public void UpdateBaseUri(string host, int port)
		{
			Instance.UpdateBaseUri(host, port);
			// Logs the base URI after the provider has already logged its own update.
			Log.Info("Http sync base url was updated: " + Instance.BaseUri?.AbsoluteUri);
		}

		public Uri GetUri(string controllerMethodName, NameValueCollection parameters)
		{
			return Instance.GetUri(controllerMethodName, parameters);
		}

		public Uri GetUri(MethodType methodType, NameValueCollection? parameters = null)
		{
			return Instance.GetUri(methodType, parameters);
		}

		public Uri GetUri(Uri baseUri, MethodType methodType, NameValueCollection? parameters = null)
		{
			return Instance.GetUri(baseUri, methodType, parameters);
		}
	}
}
