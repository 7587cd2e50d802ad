/*
 * Builds the OfflineStatus that the loyalty engine uses. A standalone server gets a standalone
 * status. Otherwise the status is built from the settings-exchange dates and the problem flag, the
 * offline threshold and period settings, whether PosSettings exists, and the main server's
 * maintenance flag.
 */
using Quarimex.Pos.Domain;
using jalneLio.Common.Hibernate;
using LoyaltyProgramEngine.Actions.Payment;

namespace midaRex.Pos.Common
{
	public class OfflineStatusChecker : IOfflineStatusChecker
	{
		private readonly PosServerState posServerState;
		private readonly PosSettingsManager posSettingsManager;

		public OfflineStatusChecker(
			PosServerState posServerState,
			PosSettingsManager posSettingsManager)
		{
			this.posServerState = posServerState;
			this.posSettingsManager = posSettingsManager;
		}

		public OfflineStatus GetOfflineStatus(NHibernate.ISession session)
		{
			// In standalone mode the method returns before any database read.
			if (posServerState.IsStandaloneMode)
			{
				return OfflineStatus.CreateStandalone();
			}

			// If no settings exchange state exists yet, it is created, so the dates below are
			// always read from an object.
			var settingsState = Repositories.ExchangeState.GetOrCreateExchangeState<Quarimex.Pos.Domain.BO.ExchangeState.SettingsExchangeState>(session);

			var posSettingsAbsent = IsPosSettingsAbsent(session);

			var offlineStatus = OfflineStatus.Create(
				settingsState.LastExchangeDate,
				posSettingsManager.OfflineThreshold,
				posSettingsManager.OfflinePeriod,
				settingsState.LastFailDate,
				settingsState.IsProblemProcessingRequest,
				posSettingsAbsent,
				posServerState.MaintenanceOnMain
			);

			return offlineStatus;
		}

		public bool IsPosSettingsAbsent(NHibernate.ISession session)
		{
			// Returns true when the session holds no PosSettings singleton.
			return SessionExtensions.TryGetSingleton<Quarimex.Pos.Domain.BO.PosSettings>(session) == null;
		}
	}
}
