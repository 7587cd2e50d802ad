/*
 * Drops the Payed column from the LoyaltyProgramOrderState table once the schema update has run,
 * using the base DropColumn helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeleteObsoleteLoyaltyProgramOrderStateColumnUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            DropColumn("LoyaltyProgramOrderState", "Payed");
        }
    }
}
