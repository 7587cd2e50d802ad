/*
 * A scheduled job deletes orders older than ExpirationPeriod together with their transactions, but
 * only when none of an order's transactions is still waiting for export. The ids of pending
 * transactions are loaded once in their own transaction. Each expired order is then handled in a
 * separate transaction, and a try block keeps one failing order from stopping the rest. Progress
 * and a final total are logged.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks;

using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using Brarovo.Framework.Common;

namespace Quarimex.Pos.Host.Jobs
{
    internal class CleanupSentDataJob : BaseJob
    {
        public TimeSpan ExpirationPeriod { get; set; }

        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {

            var expiredOrders = Repositories.Order.GetExpiredOrders(ExpirationPeriod);

            int successCount = 0;
            
            Log.Info($"Expired orders amount = {expiredOrders.Count}");

            // Filled once before the loop; Int32.MaxValue is passed as the limit so the set holds
            // every pending transaction.
            HashSet<Guid> notExportedTransactionIds = new HashSet<Guid>();
            SessionManager.RunTransacted(session =>
            {
                var notExportedTransactions = Repositories.Transaction.GetNotExported(session, Int32.MaxValue);

                notExportedTransactionIds.AddRange(notExportedTransactions.Select(t => t.Id));
            });

            var j = 0;
            foreach (var order in expiredOrders)
            {
                j++;
                if (j % 1000 == 0)
                {
                    Log.Debug($"Processed {j}/{expiredOrders.Count}");
                }
                try
                {
                    var transactionsAreDeleted = false;
                    SessionManager.RunTransacted(session =>
                    {
                        var transactions = Repositories.Transaction.GetAllByOrderId(session, order.Id);

                        // One pending transaction keeps the order and all of its transactions. The
                        // order then counts as failed in the summary.
                        if (transactions.Any(t => notExportedTransactionIds.Contains(t.Id)))
                        {
                            Log.Debug($"Not all transactions are exported for order with Id = {order.Id}");
                            return;
                        }
                        // Sorting descending on the bool puts cancel transactions first, so they
                        // are removed before the transactions they follow.
                        foreach (var transaction in transactions.OrderByDescending(t => t is ICancelTransaction))
                        {
                            Repositories.Transaction.Remove(session, transaction);
                        }
                        transactionsAreDeleted = true;
                    });

                    // The order is removed outside the transacted block, after its transactions
                    // are already deleted. If that removal throws, the catch below logs it and the
                    // order counts as failed.
                    if (transactionsAreDeleted)
                    {
                        Repositories.Order.Remove(order);
                        successCount++;

                    }
                }
                catch(Exception e)
                {
                    Log.Error($"Cannot clear old transactions for order with Id = {order.Id}", e);
                }
            }

            // Failed covers orders skipped for pending exports as well as those that threw.
            Log.Info($"{nameof(CleanupSentDataJob)}Result: Total:{expiredOrders.Count}|Success:{successCount}|Failed:{expiredOrders.Count - successCount}");
        }
    }
}
