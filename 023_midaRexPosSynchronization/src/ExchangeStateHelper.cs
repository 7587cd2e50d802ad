using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using jalneLio.Common;
using midaRex.Pos.Synchronization.Services;

namespace midaRex.Pos.Synchronization
{
    /// <summary>
    /// Keeps the exchange states of the uniform synchronization: how far each kind of entity was
    /// imported from main and exported to it, as revision and last id.
    /// </summary>
    public static class ExchangeStateHelper
    {
        /// <summary>
        /// The stored state of one entity kind, created on first use.
        /// </summary>
        public static ExchangeState GetExchangeState(ISession session, BatchedEntityType entityType)
        {
            var states = Repositories.ExchangeState;
            switch (entityType)
            {
                case BatchedEntityType.Guest:
                    return states.GetOrCreateTwoWayExchangeState<GuestsExchangeState>(session);
                case BatchedEntityType.MagnetCard:
                    return states.GetOrCreateTwoWayExchangeState<CardsExchangeState>(session);
                case BatchedEntityType.GuestToPosLink:
                case BatchedEntityType.GuestLink:
                    return states.GetOrCreateTwoWayExchangeState<GuestToPosLinkExchangeState>(session);
                case BatchedEntityType.Order:
                    return states.GetOrCreateTwoWayExchangeState<OrdersExchangeState>(session);
                case BatchedEntityType.PosClientInfo:
                    return states.GetOrCreateTwoWayExchangeState<PosClientInfoExchangeState>(session);
                case BatchedEntityType.UserWallet:
                case BatchedEntityType.WalletsBalance:
                case BatchedEntityType.WalletsBalanceNew:
                    return states.GetOrCreateTwoWayExchangeState<WalletBalancesExchangeState>(session);
                default:
                    throw new NotSupportedException($"Entity type '{entityType}' has no exchange state.");
            }
        }

        /// <summary>
        /// Moves the import state of every entity kind main reported past the data it sent.
        /// </summary>
        public static void UpdateImportExchangeState(ISession session, IEnumerable<BatchKnownEntitiesInfo> entitiesInfo)
        {
            foreach (var info in entitiesInfo ?? Enumerable.Empty<BatchKnownEntitiesInfo>())
            {
                var state = GetExchangeState(session, info.EntityType);
                state.ImportedRevision = info.KnownRevision;
                state.LastImportedEntityId = info.EntityId;
                state.LastExchangeDate = SystemTime.Now;
                state.IsProblemProcessingRequest = false;
                Repositories.ExchangeState.Update(session, state);
            }
        }

        public static void UpdateImportSettingsExchangeState(ISession session, long maxRevision)
        {
            var state = Repositories.ExchangeState.GetOrCreateExchangeState<SettingsExchangeState>(session);
            state.ImportedRevision = maxRevision;
            state.LastExchangeDate = SystemTime.Now;
            state.IsProblemProcessingRequest = false;
            Repositories.ExchangeState.Update(session, state);
        }

        /// <summary>
        /// After main answered a request: the export state of each kind moves past what was sent,
        /// the sent transactions are marked exported and the sent client infos get their exchange
        /// date. Kinds without revisions (revision -1) keep no export revision.
        /// </summary>
        public static void UpdateExportExchangeState(ISession session, UniformSyncronizationRequestInfo requestInfo)
        {
            var now = SystemTime.Now;
            foreach (var sent in requestInfo.SentEntitiesInfo.Where(s => s.KnownRevision >= 0))
            {
                var state = (TwoWayExchangeState)GetExchangeState(session, sent.EntityType);
                state.ExportedRevision = sent.KnownRevision;
                state.LastExportedEntityId = sent.EntityId;
                state.LastExchangeDate = now;
                Repositories.ExchangeState.Update(session, state);
            }

            if (requestInfo.Transactions.Count > 0)
            {
                Repositories.TransactionExchangeState.SetStateForTransactions(session, requestInfo.Transactions.ToList(), now);
            }

            if (requestInfo.PosClientInfos.Count > 0)
            {
                Repositories.PosClientInfo.SetExchangeDate(session, requestInfo.PosClientInfos.Select(i => i.TerminalId), SystemTime.NowOffset);
            }
        }

        /// <summary>
        /// Makes the next request ask main for all guests again.
        /// </summary>
        public static void ResetGuestImportExchangeState(ISession session)
        {
            var state = Repositories.ExchangeState.GetOrCreateTwoWayExchangeState<GuestsExchangeState>(session);
            state.ImportedRevision = 0;
            state.LastImportedEntityId = null;
            Repositories.ExchangeState.Update(session, state);
        }
    }
}
