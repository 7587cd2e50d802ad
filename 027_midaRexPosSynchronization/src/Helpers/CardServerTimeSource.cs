/*
 * Asks the sync server for its current UTC time in ticks over HTTP, so it can serve as an
 * ITimeSource to compare with the local clock. Pos settings supply the POS id and login for the
 * query, the URI provider supplies the address, and the settings manager supplies the timeout.
 * Missing settings give null; any other failure, including a non-success status, surfaces as an
 * exception.
 */
using System;
using System.Collections.Specialized;
using System.Threading;
using Quarimex.Pos.Domain;
using midaRex.Pos.Synchronization.Clients;
using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;

namespace midaRex.Pos.Synchronization.Helpers
{
    public class CardServerTimeSource : ITimeSource
    {
        private const string GetCardServerUtcTicksMethodName = "getCardServerUtcTicks";
        private const string PosLoginParam = "posLogin";
        private readonly ILog log;
        private readonly IHttpClient httpClient;
        private readonly IPosSettingsProvider posSettingsProvider;
        private readonly ISyncUriProvider syncUrlProvider;
        private readonly PosSettingsManager posSettingsManager;

        public CardServerTimeSource(IHttpClient httpClient, IPosSettingsProvider posSettingsProvider, ISyncUriProvider syncUrlProvider, PosSettingsManager posSettingsManager)
        {
            log = DaldeZaLogManager.GetLogger(GetType());
            this.httpClient = httpClient;
            this.posSettingsProvider = posSettingsProvider;
            this.syncUrlProvider = syncUrlProvider;
            this.posSettingsManager = posSettingsManager;
        }

        public long? TryGetUtcNowTicks()
        {
            // A null here is the only case that returns null instead of throwing.
            var posSettings = posSettingsProvider.TryGetPosSettings();
            if (posSettings == null)
            {
                log.Warn("Cannot get CardServerTime. Pos settings are not specified.");
                return null;
            }

            // A fresh id per call is passed to TryPushProperty for this scope, sent as a query
            // parameter and put into the error message, so one request can be traced across all
            // three.
            var correlationId = Guid.NewGuid();
            using (log.TryPushProperty("correlationId", correlationId.ToString()))
            {
                log.Debug($"Getting card server utc now (url: {posSettings.MainServerHost}, port: {posSettings.BizPortToSync}, timeout: {posSettingsManager.TimeSynchronizeTimeout}) ms.");
                var uri = syncUrlProvider.GetUri(GetCardServerUtcTicksMethodName, new NameValueCollection
                {
                    {SyncUrlProvider.CorrelationIdParam, correlationId.ToString()},
                    {SyncUrlProvider.PosIdParam, posSettings.Id.ToString()},
                    {PosLoginParam, posSettings.Login}
                });
                // The token cancels the request once TimeSynchronizeTimeout elapses; a cancelled
                // or failed request comes out of the blocking .Result as an exception rather than
                // as null.
                var cancellationTokenSource = new CancellationTokenSource(posSettingsManager.TimeSynchronizeTimeout);
                var response = httpClient.GetAsync(uri, cancellationTokenSource.Token).Result;
                if (response.IsSuccessStatusCode)
                {
                    string responseContent = response.Content.ReadAsStringAsync().Result;
                    response.EnsureSuccessStatusCode();
                    // The body is expected to be a JSON number holding the ticks.
                    long ticks = responseContent.FromJson<long>();
                    return ticks;
                }

                throw new Exception($"{correlationId} Could not get card server utc ticks. StatusCode:{response.StatusCode}");
            }
        }
    }
}
