/*
 * After the schema update, changes GuestLoyaltyCounter.ValuesJson to nvarchar(max), passing true
 * as the final ChangeColumn argument.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class ChangeLoyaltyCounterValuesColumnTypeUpgrade : AbstractPosUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      this.ChangeColumn("GuestLoyaltyCounter", "ValuesJson", "nvarchar(max)", true);
    }
  }
}
