/*
 * After the schema update, drops the LoyaltyProgramOrderState table if it exists.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class DropLoyaltyProgramOrderStateUpgrade : AbstractPosUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      this.DropTableIfExists("LoyaltyProgramOrderState");
    }
  }
}
