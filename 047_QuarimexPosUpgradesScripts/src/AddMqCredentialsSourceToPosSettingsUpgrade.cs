/*
 * Before the schema update, adds a non-null integer MqCredentialsSource column defaulting to 0 to
 * PosSettings when the table exists without it, using int on MS SQL and integer elsewhere.
 */
using jalneLio.Common.Hibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddMqCredentialsSourceToPosSettingsUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        private const string TableName = "PosSettings";
        private const string ColumnName = "MqCredentialsSource";

        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (!TableExists(TableName) || ColumnExists(TableName, ColumnName))
            {
                return;
            }

            if (HibernateUtil.IsMsSql())
            {
                CreateNotNullColumn(TableName, ColumnName, "int", "0");
            }
            else
            {
                CreateNotNullColumn(TableName, ColumnName, "integer", "0");
            }

            // Rows that already have an MqHost get 1 and the rest keep the 0 default; this runs
            // only right after the column is created.
            CurrentSessionManager.ExecuteNativeUpdate(
                $"UPDATE {TableName} SET {ColumnName} = {1} WHERE MqHost IS NOT NULL");
        }
    }
}
