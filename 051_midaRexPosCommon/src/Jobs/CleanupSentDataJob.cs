/*
 * Deletes old orders together with their transactions, one order at a time. With UseOneWaySync
 * every order is taken and nothing counts as unexported. Otherwise only orders past
 * ExpirationPeriod are taken, and the ids of unexported transactions are loaded once up front. An
 * order is removed only after a transacted session has deleted all of its transactions, and a
 * failure on one order is logged before the loop moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using jalneLio.Common;
using jalneLio.Common.Logging;
using midaRex.Pos.Synchronization.Jobs;
using static Quarimex.Pos.Domain.Repositories;

namespace midaRex.Pos.Common.Jobs
{
    public class CleanupSentDataJob : BaseJob
    {
        protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            var orders = UseOneWaySync ? Order.GetAll() : Order.GetExpiredOrders(ExpirationPeriod);

            var deletedCount = 0;
            
            Log.Info($"Expired orders amount = {orders.Count}");
            HashSet<Guid> notExportedTransactionIds = new HashSet<Guid>();
            // Loaded a single time before the loop with int.MaxValue as the limit; under one-way
            // sync the empty set lets no order be skipped.
            SessionManager.RunTransacted(session => notExportedTransactionIds = UseOneWaySync? new HashSet<Guid>(): Brarovo.Framework.Common.EnumerableExtensions.ToHashSetOrEmpty(Transaction.GetNotExportedIds(session, int.MaxValue)));
            var processingCount = 0;
            foreach(var order in orders)
            {
                processingCount++;
                if (processingCount % 1000 == 0)
                    Log.Debug($"Processed {processingCount}/{orders.Count}");
                try
                {
                    var transactionsAreDeleted = false;
                    SessionManager.RunTransacted(session => {
                        var transactions = Transaction.GetAllByOrderId(session, order.Id);
                        // One unexported transaction keeps the whole order; returning leaves
                        // transactionsAreDeleted false, so Order.Remove below is not reached.
                        if (transactions.Any(t=>notExportedTransactionIds.Contains(t.Id)))
                        {
                            Log.Debug($"Not all transactions are exported for order with Id = {order.Id}");
                            return;
                        }
                        // удаляем в обратном порядке, чтобы на обновлении кошелька не обнаружилось, что баланс слишком низкий
                        foreach (var transaction in transactions.OrderByDescending(t=>t is Quarimex.Pos.Domain.BO.Transaction.ICancelTransaction)) { 
                            // Sorting descending by a bool puts true first, so cancel transactions
                            // are removed before the rest.
                            Transaction.Remove(session, transaction);
                        }
                        transactionsAreDeleted = true;
                    });
                    
                    if(transactionsAreDeleted)
                    { 
                        Order.Remove(order);
                        deletedCount++;
                    }
                }
                catch(Exception ex)
                {
                    Log.Error($"Cannot clear old transactions for order with Id = {order.Id}", ex);
                }
            }

            // Failed is Total minus Success, so orders kept for unexported transactions are
            // counted there too, along with those that threw.
            Log.Info($"{nameof(CleanupSentDataJob)}Result: Total:{orders.Count}|Success:{deletedCount}|Failed:{orders.Count - deletedCount}");
        }

        public TimeSpan ExpirationPeriod { get; set; }
        public bool UseOneWaySync { get; set; }
    }
}
