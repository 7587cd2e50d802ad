/*
 * Lazily builds one QuarimexApiAsyncClient from the injected dependencies and the current POS
 * settings, then keeps returning that instance. GetApiAsyncClient defers creation until settings
 * can be read and returns null until then. OnPosSettingsUpdated forwards freshly read settings to
 * the existing client instead of replacing it. Both methods take the lock on syncObj, so creation
 * and settings pushes are serialized.
 */
using System.Net.Http;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using midaRex.Pos.Synchronization.Clients;
using jalneLio.Common.TimeSyncer;
using RabbitMqClient;

namespace midaRex.Pos.Synchronization.Clients
{
	public class SyncClientContainer : ISyncClientContainer
	{
		private readonly IHttpClient httpClient;
		private readonly IPosSettingsProvider posSettingsProvider;
		private readonly RabbitMqConnectionContainer rabbitMqConnectionContainer;
		private readonly PosServerState posServerState;
		private readonly BaseTimeSynchronizer timeSynchronizer;
		private readonly ISyncUriProvider syncUriProvider;
		private readonly PosSettingsManager posSettingsManager;
		private readonly ITimeResynchronizer timeResynchronizer;

		private readonly object syncObj = new object();

		public SyncClientContainer(IHttpClient httpClient, IPosSettingsProvider posSettingsProvider,
			RabbitMqConnectionContainer rabbitMqConnectionContainer, PosServerState posServerState,
			BaseTimeSynchronizer timeSynchronizer, ISyncUriProvider syncUriProvider,
			PosSettingsManager posSettingsManager, ITimeResynchronizer timeResynchronizer)
		{
			this.httpClient = httpClient;
			this.posSettingsProvider = posSettingsProvider;
			this.posServerState = posServerState;
			this.rabbitMqConnectionContainer = rabbitMqConnectionContainer;
			this.timeSynchronizer = timeSynchronizer;
			this.syncUriProvider = syncUriProvider;
			this.posSettingsManager = posSettingsManager;
			this.timeResynchronizer = timeResynchronizer;
		}

		private PosSettings TryGetPosSettings()
		{
			return posSettingsProvider.TryGetPosSettings();
		}

		/// <summary>
		/// Volatile so the unlocked null check in OnPosSettingsUpdated sees a reference assigned
		/// under the lock by another thread.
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

				// When settings are unavailable, nothing is cached and null is returned, so the
				// next call tries to create the client again.
				var posSettings = TryGetPosSettings();
				if (posSettings == null)
				{
					return null;
				}

				// The assignment caches the new client and returns it in one step, so later calls
				// reuse this instance.
				return asyncClient = new QuarimexApiAsyncClient(httpClient, posSettings, rabbitMqConnectionContainer, posServerState,
					timeSynchronizer, syncUriProvider, posSettingsManager, timeResynchronizer);
			}
		}

		public void OnPosSettingsUpdated()
		{
			// Skips locking when no client exists yet, because the client will pick up current
			// settings when it is created.
			if (asyncClient == null)
			{
				return;
			}

			lock (syncObj)
			{
				// Checks again under the lock, the same way GetApiAsyncClient checks before
				// creating.
				if (asyncClient == null)
				{
					return;
				}

				// If settings can't be read now, the client keeps the settings it already has.
				var posSettings = TryGetPosSettings();
				if (posSettings == null)
				{
					return;
				}

				// Runs inside the lock, so updates from different threads are applied one at a
				// time.
				asyncClient?.OnPosSettingsChanged(posSettings);
			}
		}
	}
}
