/*
 * WCF configuration endpoint that forwards settings, ping, command and synchronization calls to
 * QuarimexPosConfigurationService, and runs a few maintenance actions itself. Restart, backup and
 * access granting each read PosSettings in their own transaction and check the given login and
 * password through the service first. When that check fails they throw AuthenticationException.
 * One controller instance serves all calls, and calls may run concurrently.
 */
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using daldeZa.LocalDb;
using midaRex.Pos.Common.DI;
using midaRex.Pos.Common.Services;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using System;
using System.ServiceModel;
using CommonConstants = Quarimex.Pos.Contracts.CommonConstants;

namespace Quarimex.Pos.Host
{
    /// <summary>
    /// Single instance with Multiple concurrency means one object handles every request in
    /// parallel, so its readonly fields are shared across threads.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
        UseSynchronizationContext = false,
        ConcurrencyMode = ConcurrencyMode.Multiple)]
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class QuarimexPosConfigurationController : BaseQuarimexController<QuarimexPosConfigurationService>, IQuarimexPosConfigurationService
    {
        private readonly IVendorSpecificFactory vendorSpecificFactory;
        private readonly HibernateSessionManager sessionManager;

        /// <summary>
        /// Kept here because the generic base holds only the service, not a session manager.
        /// </summary>
        protected virtual HibernateSessionManager GetSessionManager()
        {
            return sessionManager;
        }

        public QuarimexPosConfigurationController(HibernateSessionManager sessionManager, IVendorSpecificFactory vendorSpecificFactory, QuarimexPosConfigurationService service)
            :base(service)
        {
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.sessionManager = sessionManager;
        }

        /// <summary>
        /// These forwarders add no settings check and no exception wrapping around the service
        /// call.
        /// </summary>
        public void UpdateSettings(QuarimexPosSettings settings)
        {
            Service.UpdateSettings(settings);
        }

        public PingResult Ping()
        {
            return Service.Ping();
        }

        public void ForceGetCommands()
        {
            Service.ForceGetCommands();
        }

        public void ForceSynchronize()
        {
            Service.ForceSynchronize();
        }

        public void RestartLocalDbInstance(string login, string password)
        {
            // PosSettings is read without ValidateSettings, so it may be null and is passed to
            // CheckLoginPassword as it is.
            var posSettings = GetSessionManager().CallTransacted(session => session.TryGetSingleton<PosSettings>());

            var checkResult = Service.CheckLoginPassword(posSettings, login, password);
            if (!checkResult.Success)
            {
                throw new System.Security.Authentication.AuthenticationException(checkResult.Message);
            }

            // The cast requires the factory's helper to be a LocalDbConnectionStringHelper; any
            // other type throws InvalidCastException before the restart.
            LocalDbInstanceHelper.RestartInstance(((LocalDbConnectionStringHelper)vendorSpecificFactory.GetConnectionStringHelper()).GetInstanceName(), true);
        }

        public void BackupLocalDbInstance(string login, string password)
        {
            Log.Info("Database backup requested" + BaseQuarimexPosService.TerminalIdForLog);

            var posSettings = GetSessionManager().CallTransacted(session => session.TryGetSingleton<PosSettings>());

            var checkResult = Service.CheckLoginPassword(posSettings, login, password);
            if (!checkResult.Success)
            {
                throw new System.Security.Authentication.AuthenticationException(checkResult.Message);
            }

            var initializer = vendorSpecificFactory.GetDbInitializer();
            // CommonConstants here is the Quarimex.Pos.Contracts type named in the using alias,
            // and the backup target uses the same "midaRex" product name that Program passes for
            // its logs and trace.
            initializer.BackupDatabase(CommonConstants.GetAppDataLocation("midaRex"));
        }

        public GrantAccessResult GrantAccess(string login, string password, string userName)
        {
            Log.InfoFormat("GrantAccess requested for userName {0}{1}", userName, BaseQuarimexPosService.TerminalIdForLog);
            
            var posSettings = GetSessionManager().CallTransacted(session => session.TryGetSingleton<PosSettings>());
            var checkResult = Service.CheckLoginPassword(posSettings, login, password);
            if (!checkResult.Success)
            {
                throw new System.Security.Authentication.AuthenticationException(checkResult.Message);
            }
            
            // Each step below runs in its own transaction and catches its own error, so a failure
            // such as an existing login does not stop the later steps. Error texts collect here,
            // one per line.
            var message = new System.Text.StringBuilder();
            bool success = false;
            try
            {
                GetSessionManager().RunTransacted(session =>
                {
                    session.CreateSQLQuery($@"CREATE LOGIN {QuoteIdentifier(userName)} FROM WINDOWS").ExecuteUpdate();
                });
            }
            catch (Exception e)
            {
                Log.Error("Exception occurred when creating login", e);
                message.AppendLine(e.Message);
            }

            try
            {
                GetSessionManager().RunTransacted(session =>
                {
                    session.CreateSQLQuery($@"GRANT CONNECT TO {QuoteIdentifier(userName)}").ExecuteUpdate();
                });
            }
            catch (Exception e)
            {
                Log.Error("Exception occurred when granting connect", e);
                message.AppendLine(e.Message);
            }
            try
            {
                GetSessionManager().RunTransacted(session =>
                {
                    // USE switches the batch to the midaRexPOS database, so sp_addrolemember adds
                    // the member to db_owner there. The name goes in as a string literal rather
                    // than as an identifier.
                    session.CreateSQLQuery($@"USE midaRexPOS;
EXEC sp_addrolemember N'db_owner', {QuoteLiteral(userName)}").ExecuteUpdate();
                    // Only this last step sets success, and clearing the buffer drops earlier
                    // errors. If CREATE LOGIN and GRANT CONNECT fail but the role is added, the
                    // result is success with only this line. If the role step fails, success stays
                    // false and all collected errors are returned.
                    var successMessage = "GrantAccess successfully completed for userName " + userName;
                    success = true;
                    message.Clear();
                    message.AppendLine(successMessage);
                    Log.Info(successMessage);
                });
            }
            catch (Exception e)
            {
                Log.Error("Exception occurred when giving role to the user", e);
                message.AppendLine(e.Message);
            }

            return new GrantAccessResult(success, message.ToString());
        }

        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in brackets and doubles each closing bracket: a]b becomes [a]]b], and
            // null becomes [].
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        private static string QuoteLiteral(string value)
        {
            // Builds an N-prefixed literal and doubles each single quote: O'Neil becomes
            // N'O''Neil', and null becomes N''.
            return "N'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

    }
}
