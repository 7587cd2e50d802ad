/*
 * After the schema update, deletes not-exported reset and abort order transactions whose order is
 * not closed, together with their exchange-state records, in one transaction. Transactions of
 * other types, those with no order, and those for closed orders are all kept.
 */
using jalneLio.Common.DBManagement;
using NHibernate;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.Transaction;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class DeleteResetNotClosedOrderTransactionsUpgrade : AbstractPosUpgradeScript
  {
    /// <summary>
    /// Code is the base value with "v2" appended, so it differs from the code the base class would
    /// produce.
    /// </summary>
    public override string Code => base.Code + "v2";

    protected override void UpgradeAfterSchemaUpdated()
    {
      base.CurrentSessionManager.RunTransacted(session =>
      {
        // int.MaxValue as the limit fetches every not-exported transaction in one call.
        var transactions = Repositories.Transaction.GetNotExported(session, int.MaxValue);
        foreach (var t in transactions)
        {
          if (!(t is ResetOrderTransaction || t is AbortOrderTransaction))
          {
            continue;
          }

          if (t.OrderId == null)
          {
            continue;
          }

          if (Repositories.Transaction.IsOrderClosed(session, t.OrderId.Value))
          {
            continue;
          }

          this.Log.Warn($"Deleting transaction {t.Id} for order {t.OrderId}");

          // The exchange-state record is removed before the transaction it refers to. Whatever
          // TryGetByTransaction returns is passed straight to Remove.
          Repositories.TransactionExchangeState.Remove(session, Repositories.TransactionExchangeState.TryGetByTransaction(session, t));
          Repositories.Transaction.Remove(session, t);
        }
      });
    }
  }
}
