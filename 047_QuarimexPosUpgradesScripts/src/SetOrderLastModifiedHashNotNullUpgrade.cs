/*
 * Fills null PosOrder.LastModifiedHash values with 0, sets the column default to "0", then changes
 * the column to int.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class SetOrderLastModifiedHashNotNullUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // Nulls are replaced first so that the column change that follows finds no null
            // values.
            CurrentSessionManager.ExecuteNativeUpdate("update PosOrder set LastModifiedHash = 0 where LastModifiedHash is null");
            ChangeColumnDefaultValue("PosOrder", "LastModifiedHash", "0");
            ChangeColumn("PosOrder", "LastModifiedHash", "int", true);
        }
    }
}
