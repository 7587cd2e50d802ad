/*
 * Removes every transaction whose dtype is 'Refund', together with its exchange-state rows, inside
 * one transaction. It does nothing unless both tables exist.
 */
using jalneLio.Common.DBManagement;
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class DeleteRefundOrderTransactionsUpgrade : AbstractUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      this.CurrentSessionManager.RunTransacted(
        session =>
        {
          if (!this.TableExists("[Transaction]") || !this.TableExists("[TransactionExchangeState]"))
          {
            return;
          }

          // Exchange-state rows are deleted first because they are found by joining to the Refund
          // transactions on the shared Id, which would no longer match once those transactions
          // were gone.
          this.CurrentSessionManager.ExecuteNativeUpdate(
            @"
delete et from [TransactionExchangeState] et join [Transaction] t on et.Id = t.Id AND t.dtype = 'Refund'; 
delete from [Transaction] where dtype = 'Refund'");
        });
    }
  }
}
