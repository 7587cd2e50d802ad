/*
 * Before the schema update, adds a non-null IsStandaloneMode flag defaulting to false to
 * OrganizationSettings, doing nothing when the table is missing or already has the column.
 */
using jalneLio.Common.Hibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddIsStandaloneModeToOrganizationSettingsUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        private const string TableName = "OrganizationSettings";
        private const string ColumnName = "IsStandaloneMode";
        
        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (!TableExists(TableName) || ColumnExists(TableName, ColumnName))
            {
                return;
            }

            // MS SQL takes bit with 0; any other dialect gets boolean with false.
            if (HibernateUtil.IsMsSql())
            {
                CreateNotNullColumn(TableName, ColumnName, "bit", "0");
            }
            else
            {
                CreateNotNullColumn(TableName, ColumnName, "boolean", "false");
            }
        }
    }
}
