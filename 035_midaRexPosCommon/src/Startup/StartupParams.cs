/*
 * Small holders that read startup values from PosSettings and DBVersion, plus a RabbitMQ URI
 * provider built from PosSettings. HttpSyncProperties and PosIds accept a null PosSettings and
 * leave the matching properties at their defaults. PosIds always takes PosId from the DBVersion
 * row. PosSettingsRmsUriProvider reads PosSettings in its own transaction on each call and yields
 * a URI only when every connection field is filled.
 */
using System;

using Quarimex.Pos.Domain.BO;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;

using RabbitMqClient;

namespace midaRex.Pos.Common.Startup
{
    internal class HttpSyncProperties
    {
        public HttpSyncProperties(PosSettings posSettings)
        {
            // With null settings, BizDomainToSync stays null, the port and interval stay 0, and
            // IsHttpSyncPermitted stays false.
            if (posSettings != null)
            {
                BizDomainToSync = posSettings.BizDomainToSync;
                BizPortToSync = posSettings.BizPortToSync;
                IsHttpSyncPermitted = posSettings.IsHttpSyncPermitted;
                ResyncIntervalInSeconds = posSettings.ResyncIntervalInSeconds;
            }
        }

        public string BizDomainToSync { get; }

        public int BizPortToSync { get; }

        public bool IsHttpSyncPermitted { get; }

        public int ResyncIntervalInSeconds { get; }
    }

    internal class PosIds
    {
        public PosIds(PosSettings posSettings, DBVersion dbVersion)
        {
            if (posSettings != null)
            {
                LastSessionId = posSettings.LastConfirmedSessionId;
            }
            // dbVersion is not null-checked, so it must be supplied; PosId is that row's Id.
            PosId = dbVersion.Id;
        }

        public Guid? LastSessionId { get; private set; }

        public Guid PosId { get; private set; }
    }

    internal class PosSettingsRmsUriProvider : ICustomRmqUriProvider
    {
        private readonly jalneLio.Common.Domain.DAL.ISessionManager sessionManager;

        public PosSettingsRmsUriProvider(jalneLio.Common.Domain.DAL.ISessionManager sessionManager)
        {
            this.sessionManager = sessionManager;
        }

        public Uri TryGetCustomUri()
        {
            // Each call runs its own transaction, so PosSettings changes saved to the database are
            // seen on the next call.
            var posSettings = sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>());

            if (posSettings == null)
            {
                return null;
            }

            // Protocol, host, port, login and password must all be present; a host without a
            // password, for example, returns null, just as missing settings do.
            if (!posSettings.MqProtocol.IsNullOrWhiteSpace() && !posSettings.MqHost.IsNullOrWhiteSpace())
            {
                if (posSettings.MqPort.HasValue && !posSettings.MqLogin.IsNullOrWhiteSpace() &&
                    !posSettings.MqPassword.IsNullOrWhiteSpace())
                {
                    return new RabbitMqUriBuilder
                    (
                        posSettings.MqProtocol,
                        posSettings.MqHost,
                        posSettings.MqLogin,
                        posSettings.MqPassword,
                        posSettings.MqPort.Value
                    ).Uri;
                }
            }

            return null;
        }
    }
}
