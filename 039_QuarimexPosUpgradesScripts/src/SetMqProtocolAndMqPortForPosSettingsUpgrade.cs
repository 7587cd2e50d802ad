/*
 * Makes PosSettings.MqPort an int with no default, then sets MqPort and MqProtocol for each row
 * from MqHost; a missing table only logs a warning.
 */
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class SetMqProtocolAndMqPortForPosSettingsUpgrade : AbstractPosUpgradeScript
	{
		private const string POSSettingsTableName = "PosSettings";

		protected override void UpgradeAfterSchemaUpdated()
		{
			if (!TableExists(POSSettingsTableName))
			{
				Log.Warn($"{nameof(SetMqProtocolAndMqPortForPosSettingsUpgrade)} skipped, because table {POSSettingsTableName} not exists");
				return;
			}

			ChangeColumn(POSSettingsTableName, "MqPort", "int", false);

			ChangeColumnDefaultValue(POSSettingsTableName, "MqPort", (string)null);
			
			// Rows with a host get port 5672 and protocol amqp, and rows without one get null in
			// both columns.
			CurrentSessionManager.ExecuteNativeUpdate($@"update {POSSettingsTableName} set MqPort = case when MqHost is not null then 5672 else null end,
                                                        MqProtocol = case when MqHost is not null then 'amqp' else null end  ");
		}
	}
}
