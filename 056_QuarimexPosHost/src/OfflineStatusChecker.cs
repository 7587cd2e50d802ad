/*
 * Works out the POS offline status from the stored settings exchange state, the configured offline
 * threshold, a period given at construction, whether POS settings exist, and the server's
 * maintenance flag. Each call reads fresh data from the session, and OfflineStatus.Create makes
 * the decision.
 */
using System;
using LoyaltyProgramEngine.Actions.Payment;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Hibernate;
using NHibernate;

namespace Quarimex.Pos.Host
{
    public class OfflineStatusChecker : IOfflineStatusChecker
    {
        private readonly TimeSpan offlinePeriod;
        private readonly PosServerState posServerState;

        public OfflineStatusChecker(TimeSpan offlinePeriod, PosServerState posServerState)
        {
            this.offlinePeriod = offlinePeriod;
            this.posServerState = posServerState;
        }

        public OfflineStatus GetOfflineStatus(ISession session)
        {
            // GetOrCreate means a first call with no saved state still returns a state object
            // rather than null.
            var exchangeState = Domain.Repositories.ExchangeState.GetOrCreateExchangeState<Domain.BO.ExchangeState.SettingsExchangeState>(session);
            var lastExchangeDate = exchangeState.LastExchangeDate;
            // A missing PosSettings singleton is passed on as a flag rather than raised as an
            // error.
            var settingsAreNotConfigured = session.TryGetSingleton<PosSettings>() == null;
            var status = OfflineStatus.Create(
                lastExchangeDate,
                PosSettingsManager.OfflineThreshold,
                this.offlinePeriod,
                exchangeState.LastFailDate,
                exchangeState.IsProblemProcessingRequest,
                settingsAreNotConfigured,
                this.posServerState.MaintenanceOnMain);

            return status;
        }
    }
}
