/*
 * Inside one transaction, splits MqHost into a host and a port, passing 5672 as the default port,
 * and stores them in MqHost and MqPort. Nothing happens when no PosSettings singleton exists.
 */
using static Quarimex.Pos.Domain.Repositories;
using jalneLio.Common;
using jalneLio.Common.Hibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class PosSettingsSetRabbitMqDefaultPortUpgrade : AbstractPosUpgradeScript
    {
        private const int DefaultRabbitMqPort = 5672;

        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(
                session =>
                {
                    var settings = session.TryGetSingleton<Domain.BO.PosSettings>();
                    if (settings == null)
                    {
                        return;
                    }

                    var currentHost = settings.MqHost;
                    UriHelper.ExtractHostAndPort(currentHost, null, DefaultRabbitMqPort, out var host, out var port);
                    // Comparing both values means a rerun on already-split settings writes
                    // nothing.
                    if (settings.MqHost != host || settings.MqPort != port)
                    {
                        settings.MqHost = host;
                        settings.MqPort = port;
                        PosSettings.Update(session, settings);
                    }
                });
        }
    }
}
