/*
 * Fetches two values from the main server over HTTP: its current UTC time in ticks and the public
 * key used for signed messages sent to the POS. Both public methods go through GetDataFromServer.
 * It reads the POS settings, builds a query URI from the method name, a correlation id, the POS id
 * and the login, then issues the GET with a timeout and hands the response body to a per-call
 * converter. Missing settings yield the default of the result type, while a failure status throws
 * to the caller.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Pos.Domain;
using midaRex.Pos.Synchronization.Clients;
using jalneLio.Common;
using jalneLio.Common.Http;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;

namespace midaRex.Pos.Synchronization.Helpers
{
	public class CardServerSettingsSource : ITimeSource, ICardServerSettingsSource
	{
		private const string GetCardServerUtcTicksMethodName = "getCardServerUtcTicks";
		private const string GetMainToPosRmqMessagePublicKeyMethodName = "getPosMessageSignatureInfo";
		private const int GetServerCommandsTimeoutMs = 30000;
		private const string PosLoginParam = "posLogin";

		private readonly ILog log;
		private readonly IHttpClient httpClient;
		private readonly IPosSettingsProvider posSettingsProvider;
		private readonly ISyncUriProvider syncUrlProvider;
		private readonly PosSettingsManager posSettingsManager;
		private readonly PosServerState posServerState;

		public CardServerSettingsSource(
			IHttpClient httpClient,
			IPosSettingsProvider posSettingsProvider,
			ISyncUriProvider syncUrlProvider,
			PosSettingsManager posSettingsManager,
			PosServerState posServerState)
		{
			log = DaldeZaLogManager.GetLogger(GetType());
			this.httpClient = httpClient;
			this.posSettingsProvider = posSettingsProvider;
			this.syncUrlProvider = syncUrlProvider;
			this.posSettingsManager = posSettingsManager;
			this.posServerState = posServerState;
		}

		/// <summary>
		/// Returns null, meaning no server time, in standalone mode or when POS settings are
		/// absent; otherwise the body is read as JSON holding a tick count.
		/// </summary>
		public long? TryGetUtcNowTicks()
		{
			if (posServerState.IsStandaloneMode)
			{
				log.Info("CardServerTime is not available in standalone mode. Using local time.");
				return null;
			}

			return GetDataFromServer(
				GetCardServerUtcTicksMethodName,
				"card server time",
				posSettingsManager.TimeSynchronizeTimeout,
				(string result) => (long?)result.FromJson<long>());
		}

		/// <summary>
		/// Uses a fixed 30-second timeout, not the configured time-sync timeout; a null signature
		/// info gives a null key through the null-conditional access.
		/// </summary>
		public string TryGetMainToPosRmqMessagePublicKey()
		{
			return GetDataFromServer(
				GetMainToPosRmqMessagePublicKeyMethodName,
				"Main->POS RabbitMQ public key",
				GetServerCommandsTimeoutMs,
				(string result) => result.FromJsonOrDefault<PosMessageSignatureInfo>())?.PublicKey;
		}

		private T GetDataFromServer<T>(string methodName, string operation, int timeoutMs, Func<string, T> convertResult)
		{
			var posSettings = posSettingsProvider.TryGetPosSettings();
			if (posSettings == null)
			{
				log.Warn($"Cannot get {operation}. Pos settings are not specified.");
				return default(T);
			}

			// The same fresh id goes into the log scope, the query string and any error message,
			// so entries for one request can be tied together.
			var correlationId = Guid.NewGuid();
			using (log.TryPushProperty("crmId", correlationId.ToString()))
			{
				log.Debug($"Getting {operation} (url: {posSettings.MainServerHost}, port: {posSettings.BizPortToSync}, timeout: {timeoutMs}) ms.");

				var uri = syncUrlProvider.GetUri(
					methodName,
					new System.Collections.Specialized.NameValueCollection
					{
						{ SyncUrlProvider.CorrelationIdParam, correlationId.ToString() },
						{ SyncUrlProvider.PosIdParam, posSettings.Id.ToString() },
						{ PosLoginParam, posSettings.Login }
					});
				// The token cancels the request once timeoutMs elapses, for example after 30000 ms
				// for the key lookup.
				var cts = new CancellationTokenSource(timeoutMs);
				var responseContent = AsyncHelper.RunSync(() => GetResponseContentAsync(uri, cts.Token, correlationId, operation));
				return convertResult(responseContent);
			}
		}

		private async Task<string> GetResponseContentAsync(Uri uri, CancellationToken token, Guid correlationId, string operation)
		{
			using var response = await httpClient.GetAsync(uri, token).ConfigureAwait(false);

			// Failure statuses throw instead of returning default, so callers see bad statuses as
			// exceptions rather than as null.
			if (!response.IsSuccessStatusCode)
				throw new Exception($"{correlationId} Could not get {operation}. StatusCode:{response.StatusCode}");

			return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
		}
	}
}
