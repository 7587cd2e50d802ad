/*
 * After the schema update, removes the foreign key on TransactionUnconfirmed.OrderId, if one
 * exists.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class DropForeignKeyTransactionUnconfirmedOrderIdUpgrade : AbstractPosUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      this.DropForeignKeyConstraintIfExists("TransactionUnconfirmed", "OrderId");
    }
  }
}
