/*
 * Builds request URIs for the sync API from a stored base URI, and works out which base URIs to
 * try for a credentials request. Version-one requests name the controller method directly under
 * the synchronize controller. Version-two requests map a MethodType to a method of the
 * synchronizeV2 controller. Both paths end in one private builder that places the path under
 * /api/0 and adds an optional query. The base URI must be set, through the host-and-port
 * constructor or UpdateBaseUri, before any GetUri call that relies on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Versioning;
using jalneLio.Common;
using jalneLio.Common.Http;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Helpers
{
    public sealed class SyncUrlProvider : ISyncUriProvider
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(SyncUrlProvider));

        private const string SyncControllerV1Name = "synchronize";
        private const string SyncControllerV2Name = "synchronizeV2";
        private const int HttpsApiPort = 443;
        private const int HttpApiPort = 9900;

        public static readonly string CorrelationIdParam = "correlationId";
        public static readonly string PosIdParam = "posId";

        private static readonly Dictionary<MethodType, string> SyncControllerV2MethodNames = new Dictionary<MethodType, string>
        {
            { MethodType.GetUpdates, "synchronizeRaw" },
            { MethodType.GetCommands, "synchronizeServerCommandsRaw" },
            { MethodType.GetUpdatesSingleGuest, "getSingleGuestRaw" },
        };

        public SyncUrlProvider()
        {
        }

        public SyncUrlProvider(string host, int port)
        {
            UpdateBaseUri(host, port);
        }

        public Uri? BaseUri { get; private set; }

        public void UpdateBaseUri(string host, int port)
        {
            var builder = new UriBuilder(host);

            // Port 0 means none was given; -1 makes UriBuilder use the scheme's default, so an
            // https host with port 0 ends on 443.
            if (port == 0)
            {
                builder.Port = -1;
            }
            else
            {
                builder.Port = port;
            }

            BaseUri = builder.Uri;
            Log.Info("Http sync base url was update: " + BaseUri.AbsoluteUri);
        }

        public Uri GetUri(string controllerMethodName, NameValueCollection? parameters = null)
        {
            return GetUri(BaseUri, SyncControllerV1Name, controllerMethodName, parameters);
        }

        public Uri GetUri(MethodType methodType, NameValueCollection? parameters = null)
        {
            return GetUri(BaseUri, methodType, parameters);
        }

        public Uri GetUri(Uri baseUri, MethodType methodType, NameValueCollection? parameters = null)
        {
            // Only the three mapped method types are accepted; any other throws.
            if (!SyncControllerV2MethodNames.TryGetValue(methodType, out var controllerMethodName))
                throw new InvalidOperationException($"Unknown method type: {methodType}");

            return GetUri(baseUri, SyncControllerV2Name, controllerMethodName, parameters);
        }

        private static Uri GetUri(Uri baseUri, string controllerName, string controllerMethodName, NameValueCollection? parameters = null)
        {
            if (baseUri == null)
                throw new InvalidOperationException("Base url was not set");

            var queryStr = parameters?.ToUrlString();
            var uriStr = queryStr.IsNullOrEmpty()
                ? $"/api/0/{controllerName}/{controllerMethodName}"
                : $"/api/0/{controllerName}/{controllerMethodName}?{queryStr}";

            // The path begins with a slash, so any path in the base is replaced; a base ending in
            // /x/ still gives /api/0/... at the host root.
            return new Uri(baseUri, uriStr);
        }

        public static IReadOnlyList<Uri> ResolveCredentialsBootstrapBaseUris(string mainServerHost)
        {
            if (mainServerHost.IsNullOrWhiteSpace())
                return Array.Empty<Uri>();

            if (!Uri.TryCreate(mainServerHost.Trim(), UriKind.Absolute, out var uri) ||
                (!uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) && !uri.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)))
            {
                Log.Warn($"Main server host cannot be used to obtain the credentials: {mainServerHost}.");
                return Array.Empty<Uri>();
            }

            // An https host falls back to port 443, and an http host falls back to 9900.
            var defaultApiPort = uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ? HttpsApiPort : HttpApiPort;
            var defaultApiUri = new UriBuilder(uri.Scheme, uri.Host) { Port = defaultApiPort }.Uri;

            // For example, http with an explicit port 8080 returns the host on 9900 followed by
            // the host on 8080. For http with no port, the default 80 counts as default, so only
            // the 9900 URI is returned.
            if (uri.IsDefaultPort || uri.Port == defaultApiPort)
                return new[] { defaultApiUri };

            var bizPortUri = new UriBuilder(uri.Scheme, uri.Host) { Port = uri.Port }.Uri;
            return new[] { defaultApiUri, bizPortUri };
        }
    }

}
