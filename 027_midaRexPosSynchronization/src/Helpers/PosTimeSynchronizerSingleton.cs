/*
 * Provides one process-wide time synchronizer that is handed two clocks: the local system clock
 * and a remote server's clock read over HTTP. The instance is built on first access to Instance,
 * which resolves "sessionManager" from the Spring context, so that context must be ready by then.
 * On each reading, the remote source loads the POS settings through that session manager, calls
 * the server with those settings and returns its UTC ticks.
 */
using System;
using System.Net.Http;
using System.Web;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;
using Spring.Context;
using Spring.Context.Support;

namespace midaRex.Pos.Synchronization.Helpers
{
    public class PosTimeSynchronizerSingleton : BaseTimeSynchronizer
    {
        public static PosTimeSynchronizerSingleton Instance => Lazy.Value;

        private PosTimeSynchronizerSingleton(ITimeSource remoteHostTimeSource, ITimeSource localHostTimeSource) 
            : base(remoteHostTimeSource, localHostTimeSource)
        {
        }

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so the factory runs at most once; if it
        /// throws, the same exception is rethrown on later accesses.
        /// </summary>
        private static readonly Lazy<PosTimeSynchronizerSingleton> Lazy =
            new Lazy<PosTimeSynchronizerSingleton>(() =>
                new PosTimeSynchronizerSingleton(
                    new CardServerTimeSource((ISessionManager)ContextRegistry.GetContext().GetObject("sessionManager")),
                    new PosTimeSource()));

        private class PosTimeSource : ITimeSource
        {
            public long GetUtcNowTicks()
            {
                return SystemTime.UtcNow.Ticks;
            }
        }

        private class CardServerTimeSource : ITimeSource
        {
            private readonly ILog log;
            private readonly ISessionManager sessionManager;

            public CardServerTimeSource(ISessionManager sessionManager)
            {
                log = DaldeZaLogManager.GetLogger(GetType());
                this.sessionManager = sessionManager;
            }

            public long GetUtcNowTicks()
            {
                // The id is sent with the request and included in the failure message, tying an
                // error to the request that caused it.
                var correlationId = Guid.NewGuid();
                // Settings are read again on every call, so host, port or login changes apply to
                // the next reading.
                var posSettings = sessionManager.CallTransacted(s => s.TryGetSingleton<PosSettings>());
                log.Debug($"Getting card server utc now (url: {posSettings.MainServerHost}, port: {posSettings.BizPortToSync}, timeout: {PosSettingsManager.TimeSynchronizeTimeout}) ms.");
                using (var httpClient = HttpClientHelper.CreateHttpClient(posSettings.MainServerHost, posSettings.BizPortToSync, TimeSpan.FromMilliseconds(PosSettingsManager.TimeSynchronizeTimeout)))
                {
                    // Blocking on Result means a timeout or connection failure surfaces as an
                    // AggregateException, not an HttpException.
                    var response = httpClient.GetAsync($"api/0/synchronize/getCardServerUtcTicks?correlationId={correlationId}&posId={posSettings.Id}&posLogin={posSettings.Login}")
                    .Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var content = response.Content.ReadAsStringAsync().Result;
                        response.EnsureSuccessStatusCode();
                        // The body is parsed as a JSON number of ticks, for example
                        // "638000000000000000".
                        return content.FromJson<long>();
                    }

                    // Any non-success status is raised with its numeric code.
                    throw new HttpException((int)response.StatusCode, $"{correlationId} Could not get card server utc ticks");
                }
            }
        }
    }
}
