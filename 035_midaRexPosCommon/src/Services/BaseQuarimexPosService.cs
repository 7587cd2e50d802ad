/*
 * Base for POS services that run work in a transaction from the session manager, after checking
 * that PosSettings and organization settings exist. RunTransacted and CallTransacted wrap the
 * caller's delegate so that ValidateSettings runs first in the same session. The CallContext
 * variants build a CallContext from that session and go through the same wrappers. Subclasses
 * share the sync service and PosServerState given to the constructor, and can call
 * AssertIfStandaloneMode to refuse work before the first synchronization. Static properties build
 * log suffixes from values read through PosAmbientContext.
 */
using System;

using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;

using midaRex.Pos.Synchronization.Services;

using jalneLio.Common.Domain.DAL;

using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;

using NHibernate;

namespace midaRex.Pos.Common.Services
{
    public abstract class BaseQuarimexPosService
    {
        /// <summary>
        /// Read only through GetSessionManager, so a subclass that overrides that method changes
        /// which manager every transaction helper uses.
        /// </summary>
        private readonly ISessionManager sessionManager;

        protected ISynchronizeService SyncService { get; }

        protected PosServerState PosServerState { get; }

        protected BaseQuarimexPosService(ISessionManager sessionManager, ISynchronizeService syncService, PosServerState posServerState)
        {
            this.sessionManager = sessionManager;
            SyncService = syncService;
            PosServerState = posServerState;
        }

        public static string TerminalIdForLog
        {
            get
            {
                // With terminal id 7 present the result is ", terminalId 7"; otherwise null, which
                // adds nothing when concatenated onto a log string.
                var terminalId = PosAmbientContext.GetValueOrDefault(PosAmbientContext.TerminalIdPropertyName);
                if (terminalId != null)
                {
                    return ", terminalId " + terminalId;
                }

                return null;
            }
        }

        /// <summary>
        /// Suffix added to log lines with the caller's address and user agent, for example ",
        /// client 10.0.0.5 (Front/7.4)"; null when the request carried neither.
        /// </summary>
        public static string ClientInfoForLog
        {
            get
            {
                var address = PosAmbientContext.GetValueOrDefault(PosAmbientContext.ClientAddressPropertyName);
                var userAgent = PosAmbientContext.GetValueOrDefault(PosAmbientContext.ClientUserAgentPropertyName);
                return address == null && userAgent == null ? null : $", client {address} ({userAgent})";
            }
        }

        protected static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(BaseQuarimexPosService));

        /// <summary>
        /// Guest lookups and registrations need main, so they are refused until the first
        /// synchronization takes the POS out of standalone mode.
        /// </summary>
        protected void AssertIfStandaloneMode()
        {
            if (PosServerState.IsStandaloneMode)
                throw new BusinessProcessException(
                    "The POS works in standalone mode. You need to run POS synchronization at first.",
                    Resources.SynchronizationIsRequired);
        }

        /// <summary>
        /// Virtual hook used by RunTransacted and CallTransacted to obtain the session manager.
        /// </summary>
        protected virtual ISessionManager GetSessionManager()
        {
            return sessionManager;
        }

        protected void RunTransacted(Action<ISession> action)
        {
            GetSessionManager().RunTransacted
            (
                session =>
                {
                    // Validation runs inside the same transaction before the action, so missing
                    // settings abort it before any of the caller's work is done.
                    ValidateSettings(session);
                    action(session);
                }
            );
        }

        protected TResult CallTransacted<TResult>(Func<ISession, TResult> func)
        {
            return GetSessionManager().CallTransacted
            (
                session =>
                {
                    // Same ordering as RunTransacted: settings are checked before func runs, and
                    // func's result is returned only if the checks pass.
                    ValidateSettings(session);
                    return func(session);
                }
            );
        }

        protected void RunTransactedCallContextWrapException(Action<CallContext> action)
        {
            // A new CallContext is built from each transaction's session, and routing through
            // RunTransacted keeps the settings validation.
            RunTransacted(session => action(CallContext.Create(session)));
        }

        protected TResult CallTransactedCallContextWrapException<TResult>(Func<CallContext, TResult> func)
        {
            return CallTransacted(session => func(CallContext.Create(session)));
        }

        protected void ValidateSettings(ISession session)
        {
            // PosSettings is checked first, so when both records are missing the PosSettings
            // message is the one thrown.
            if (session.TryGetSingleton<PosSettings>() == null)
                throw new BusinessProcessException(
                    "PosSettings does not exist. Check your connection settings with POS.",
                    Resources.PosSettingsDoesNotExist);
            if (OrganizationSettingsManager.TryGetSettings(session) == null)
                throw new BusinessProcessException(
                    "OrganizationSettings does not exist. You need to run POS synchronization at first.",
                    Resources.SynchronizationIsRequired);
        }
    }
}
