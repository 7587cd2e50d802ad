/*
 * Keeps one lazily built synchronization API client and guards its lifecycle with a single lock
 * object. GetApiAsyncClient builds the client on first use from the current POS settings and
 * returns that same instance afterwards. The settings-update methods push fresh settings into an
 * existing client. DisposeClient drops the client so that the next get builds a new one.
 */
using System;
using System.Threading;
using CommonServiceLocator;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Versioning;
using midaRex.Pos.Synchronization.Helpers;
using jalneLio.Common;
using jalneLio.Common.Http;
using jalneLio.Common.TimeSyncer;
using Newtonsoft.Json;
using RabbitMqClient;

namespace midaRex.Pos.Synchronization.Clients
{
	/// <summary>
	/// Обёртка над клиентом для синхронизации, обновляет настройки при их обновлении
	/// </summary>
	public class SyncClientContainer: ISyncClientContainer
	{
		private readonly IHttpClient httpClient;
		private readonly IPosSettingsProvider posSettingsProvider;
		private readonly SafeLazy<RabbitMqConnectionContainer> rabbitMqConnectionContainer;
		private readonly PosServerState posServerState;
		private readonly BaseTimeSynchronizer timeSynchronizer;
		private readonly ISyncUriProvider syncUriProvider;
		private readonly PosSettingsManager posSettingsManager;
		private readonly bool forceHttpSync;
		private readonly ITimeResynchronizer timeResynchronizer;
		private readonly PosResponseSignatureVerifier signatureVerifier;

		public bool ForceHttpSync => forceHttpSync;

		public SyncClientContainer(
			IHttpClient httpClient,
			IPosSettingsProvider posSettingsProvider,
			SafeLazy<RabbitMqConnectionContainer> rabbitMqConnectionContainer,
			PosServerState posServerState,
			BaseTimeSynchronizer timeSynchronizer,
			ISyncUriProvider syncUriProvider,
			PosSettingsManager posSettingsManager,
			ITimeResynchronizer timeResynchronizer,
			PosResponseSignatureVerifier signatureVerifier,
			bool forceHttpSync = false)
		{
			this.httpClient = httpClient;
			this.posSettingsProvider = posSettingsProvider;
			this.posServerState = posServerState;
			this.rabbitMqConnectionContainer = rabbitMqConnectionContainer;
			this.timeSynchronizer = timeSynchronizer;
			this.syncUriProvider = syncUriProvider;
			this.posSettingsManager = posSettingsManager;
			this.timeResynchronizer = timeResynchronizer;
			this.signatureVerifier = signatureVerifier;
			this.forceHttpSync = forceHttpSync;
		}
		
		/// <summary>
		/// Serializes client creation, settings application and disposal, and every write to
		/// asyncClient happens while this lock is held.
		/// </summary>
		private readonly object syncObj = new object();

		private PosSettings TryGetPosSettings()
		{
			return posSettingsProvider.TryGetPosSettings();
		}

		/// <summary>
		/// Volatile so that the unlocked null checks in the settings-update methods see the latest
		/// assignment or reset made under the lock.
		/// </summary>
		private volatile IQuarimexApiClient asyncClient;

		public IQuarimexApiClient GetApiAsyncClient()
        {
            lock (syncObj)
			{
				if (asyncClient != null)
				{
					return asyncClient;
				}

				// If settings are not yet available, null is returned and nothing is cached, so a
				// later call tries again.
				PosSettings posSettings = TryGetPosSettings();
				if (posSettings == null)
				{
					return null;
				}

				// The connection container's Value is read only on this path, when a client is
				// actually built.
				return asyncClient = new QuarimexApiAsyncClient(httpClient, posSettings, rabbitMqConnectionContainer.Value, posServerState, timeSynchronizer, syncUriProvider, posSettingsManager, timeResynchronizer, signatureVerifier, forceHttpSync);
			}
		}

		/// <summary>
		/// Нужно вызвать при обновлении PosSettings
		/// </summary>
        public void OnPosSettingsUpdated()
        {
			// Быстрый выход на случай, если мы не инициализировали ещё asyncClient, а PosSettings обновится
			// Это решает проблему сообщения об ошибке обновления PosSettings при первом запуске
			if (asyncClient == null)
			{
				return;
			}
			lock (syncObj)
			{
				ApplyCurrentSettings(false);
			}
		}

		public void OnPosSettingsUpdatedWithBoundedWait()
		{
			if (asyncClient == null)
			{
				return;
			}

			// Waits at most 3000 ms for the lock, for example while another thread is building or
			// disposing the client, and throws a timeout instead of blocking indefinitely.
			if (!System.Threading.Monitor.TryEnter(syncObj, System.TimeSpan.FromMilliseconds(3000)))
			{
				throw new System.TimeoutException("Timed out waiting to apply POS settings to the synchronization client.");
			}

			try
			{
				ApplyCurrentSettings(true);
			}
			finally
			{
				System.Threading.Monitor.Exit(syncObj);
			}
		}

		private void ApplyCurrentSettings(bool boundedWait)
		{
			// Rechecked under the lock because DisposeClient may have cleared the client between
			// the caller's unlocked check and acquiring the lock.
			if (asyncClient == null)
			{
				return;
			}

			// The bounded lookup is used only when the provider also implements
			// IBoundedPosSettingsProvider; otherwise both paths use the plain lookup. Null
			// settings leave the client unchanged.
			PosSettings posSettings = boundedWait && posSettingsProvider is IBoundedPosSettingsProvider boundedProvider
				? boundedProvider.TryGetPosSettingsWithBoundedWait()
				: TryGetPosSettings();
			if (posSettings != null)
			{
				this.asyncClient.OnPosSettingsChanged(posSettings);
			}
		}

		/// <summary>
		/// Уничтожить имеющиеся клиент (нужно, чтобы проинициализировать его заново при следующем обращении, например в случае NullPointerException)
		/// </summary>
		public void DisposeClient()
		{
			lock (syncObj)
			{
				// Afterwards the next GetApiAsyncClient call builds a fresh client. With no client
				// present, this does nothing.
				asyncClient?.Dispose();
				asyncClient = null;
			}
		}
	}
}
