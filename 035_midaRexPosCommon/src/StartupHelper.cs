/*
 * Loads POS identity and sync settings from the database at startup and passes them to
 * PosServerState.Init. Each getter runs its own transaction through the session manager and reads
 * PosSettings again. A missing PosSettings is tolerated, but zero or several live DBVersion rows
 * stop initialization with an ApplicationException. Reading the HTTP sync properties also updates
 * the shared SyncUriHolder base URI, so InitPosState refreshes that URI before the state is set.
 */
using System;
using System.Linq;

using Autofac;

using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;

using midaRex.Pos.Common.Startup;
using midaRex.Pos.Synchronization.Helpers;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;

using RabbitMqClient;

namespace midaRex.Pos.Common
{
    public static class StartupHelper
    {
        public static void InitPosState(ISessionManager sessionManager, PosServerState posServerState,
            Version assemblyVersion, ILog log)
        {
            log.Debug("Starting init midaRex POS server state.");

            // GetPosIds runs first, so a bad DBVersion table throws before GetHttpSyncProperties
            // updates SyncUriHolder.
            PosIds posIds = GetPosIds(sessionManager);
            HttpSyncProperties httpSyncProperties = GetHttpSyncProperties(sessionManager);
            var crmId = GetCrmId(sessionManager);

            // PosId and LastSessionId come from PosIds, the sync domain, port, permission and
            // interval from HttpSyncProperties, and crmId from the PosSettings login.
            posServerState.Init(assemblyVersion, posIds.PosId,
                posIds.LastSessionId, httpSyncProperties.BizDomainToSync,
                httpSyncProperties.BizPortToSync, httpSyncProperties.IsHttpSyncPermitted, crmId,
                httpSyncProperties.ResyncIntervalInSeconds);

            log.Debug("midaRex POS server state initialized.");
        }

        public static void StartRmqListeners(ILifetimeScope scope, ISessionManager sessionManager)
        {
        }

        private static PosIds GetPosIds(ISessionManager sessionManager)
        {
            return sessionManager.CallTransacted
            (
                session =>
                {
                    // Rows marked IsDeleted are ignored, so one deleted row plus one live row
                    // passes the uniqueness check.
                    var dbVersionList = Repositories.DBVersion
                        .GetAll(session)
                        .Where(dbVer => !dbVer.IsDeleted)
                        .ToList();
                    if (dbVersionList.Count == 0)
                        throw new ApplicationException("DBVersion not found.");
                    if (dbVersionList.Count > 1)
                        throw new ApplicationException("DBVersion must be unique.");
                    return new PosIds
                    (
                        session.TryGetSingleton<PosSettings>(),
                        dbVersionList.Single()
                    );
                }
            );
        }

        private static HttpSyncProperties GetHttpSyncProperties(ISessionManager sessionManager)
        {
            return sessionManager.CallTransacted
            (
                session =>
                {
                    PosSettings posSettings = session.TryGetSingleton<PosSettings>();
                    if (posSettings != null)
                    {
                        // The base URI is built from MainServerHost and BizPortToSync;
                        // BizDomainToSync only goes into the server state.
                        SyncUriHolder.Instance.UpdateBaseUri(posSettings.MainServerHost, posSettings.BizPortToSync);
                    }
                    return new HttpSyncProperties(posSettings);
                }
            );
        }

        private static string GetCrmId(ISessionManager sessionManager)
        {
            // Gives null both when PosSettings is missing and when its Login is null.
            return sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>()?.Login);
        }
    }
}
