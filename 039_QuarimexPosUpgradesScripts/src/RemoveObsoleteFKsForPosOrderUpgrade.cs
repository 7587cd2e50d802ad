/*
 * Drops PosOrder's foreign keys through DropForeignKeysForTable after the schema update; its Code
 * is the base Code with V2 appended.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class RemoveObsoleteFKsForPosOrderUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => $"{base.Code}V2";

        protected override void UpgradeAfterSchemaUpdated()
        {
            DropForeignKeysForTable("PosOrder");
        }
    }
}
