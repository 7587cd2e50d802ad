/*
 * Reworks PosSettings.MqPort as an int column, changes its default, then fills MqPort and
 * MqProtocol from MqHost. Rows with a host get 5672 and 'amqp'; the rest get null in both. A
 * missing table only logs a warning and skips all of this.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class SetMqProtocolAndMqPortForPosSettingsUpgrade : AbstractPosUpgradeScript
    {
        private const string POSSettingsTableName = @"PosSettings";

        protected override void UpgradeAfterSchemaUpdated()
        {
            if (!TableExists(POSSettingsTableName))
            {
                Log.Warn("SetMqProtocolAndMqPortForPosSettingsUpgrade skipped, because table PosSettings not exists");
                return;
            }

            // The column is changed before the data is rewritten, so the update below writes into
            // the int column.
            ChangeColumn(POSSettingsTableName, "MqPort", "int", false);

            ChangeColumnDefaultValue(POSSettingsTableName, "MqPort", null);

            //нельзя просто заполнять все значения "amqp", т.к. при текущих настройках POS может сам хостить RabbitMQ
            CurrentSessionManager.ExecuteNativeUpdate($@"update {POSSettingsTableName} set MqPort = case when MqHost is not null then 5672 else null end,
                                                        MqProtocol = case when MqHost is not null then 'amqp' else null end  ");
        }
    }
}
