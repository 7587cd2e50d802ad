/*
 * Exposes one process-wide SyncUrlProvider behind the ISyncUriProvider interface, so every holder
 * instance reads and updates the same base URI. The provider is built lazily on first use of
 * Instance and starts with no base URI, so UpdateBaseUri must run before GetUri or that call
 * throws.
 */
using System;
using System.Collections.Specialized;
using jalneLio.Common;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Helpers
{
    public sealed class SyncUriHolder : ISyncUriProvider
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(SyncUriHolder));
        
        private static readonly Lazy<SyncUrlProvider> LazySyncUrlProvider = new Lazy<SyncUrlProvider>(() => new SyncUrlProvider());
        public static ISyncUriProvider Instance => LazySyncUrlProvider.Value;

        public Uri BaseUri => Instance.BaseUri;

        public void UpdateBaseUri(string host, int port)
        {
            Instance.UpdateBaseUri(host, port);
            Log.Info("Http sync base url was updated: " + Instance.BaseUri?.AbsoluteUri);
        }

        public Uri GetUri(string controllerMethodName, NameValueCollection parameters)
        {
            return Instance.GetUri(controllerMethodName, parameters);
        }
    }
}
