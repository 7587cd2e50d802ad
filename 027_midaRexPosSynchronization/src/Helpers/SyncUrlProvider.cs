/*
 * Builds sync API addresses of the form base/api/0/synchronize/{method}?{query} from a stored base
 * URI. The base is set through UpdateBaseUri, either by the host-and-port constructor or later,
 * and GetUri refuses to run until it has been set. The public parameter-name constants are the
 * query keys that callers put into the collection.
 */
using System;
using System.Collections.Specialized;
using jalneLio.Common;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Helpers
{
    public sealed class SyncUrlProvider : ISyncUriProvider
    {
        public static readonly string CorrelationIdParam = "correlationId";
        public static readonly string LoginParam = "login";
        public static readonly string PasswordParam = "password";
        public static readonly string PosIdParam = "posId";
        public static readonly string ResponseValidTillParam = "responseValidTill";

        private static readonly string SyncControllerName = "synchronize";
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(SyncUrlProvider));


        public SyncUrlProvider()
        { }

        public SyncUrlProvider(string host, int port)
        {
            UpdateBaseUri(host, port);
        }

        public Uri BaseUri { get; private set; }

        public void UpdateBaseUri(string host, int port)
        {
            var uriBuilder = new UriBuilder(host);
            if (port == 0)
            {
                uriBuilder.Port = -1;
            }
            else
            {
                uriBuilder.Port = port;
            }
            BaseUri = uriBuilder.Uri;
            Log.Info("Http sync base url was update: " + BaseUri.AbsoluteUri);

        }

        public Uri GetUri(string controllerMethodName, NameValueCollection parameters = null)
        {
            return GetUri(controllerMethodName, parameters == null ? null : parameters.ToUrlString());
        }

        private Uri GetUri(string controllerMethodName, string requestParams)
        {
            if (BaseUri == null)
            {
                throw new InvalidOperationException("Base url was not set");
            }

            string uriString;
            // A null collection, or one whose string form is empty, produces no '?' and no query.
            if (requestParams.IsNullOrEmpty())
            {
                uriString = "/api/0/" + SyncControllerName + "/" + controllerMethodName;
            }
            else
            {
                uriString = "/api/0/" + SyncControllerName + "/" + controllerMethodName + "?" + requestParams;
            }

            // The leading slash makes the path root-relative, so any path already present in
            // BaseUri is replaced rather than extended.
            return new Uri(BaseUri, uriString);
        }
    }
}
