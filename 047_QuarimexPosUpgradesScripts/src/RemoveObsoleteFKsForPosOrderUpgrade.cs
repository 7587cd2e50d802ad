using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class RemoveObsoleteFKsForPosOrderUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => base.Code + "V2"; // версия v1 была ошибочно удалена, поэтому в базе её никто не запускал

        protected override void UpgradeAfterSchemaUpdated()
        {
            // Drops every foreign key on PosOrder, not a named subset.
            DropForeignKeysForTable("PosOrder");
        }
    }
}
