/*
 * Converts a domain change-counter-value transaction into its server synchronization DTO.
 */
using TransactionDtos = Quarimex.Server.Contracts.Data.Synchronize.Transaction;

namespace Quarimex.Pos.Converters.Transaction
{
    public static class ChangeCounterValueTransactionConverter
    {
        public static TransactionDtos.ChangeCounterValueTransaction ToApiDto(this Domain.BO.Transaction.ChangeCounterValueTransaction transaction)
        {
            // OrderId.Value throws InvalidOperationException when the transaction has no order.
            // Guest must be loaded, because both its local id and its main-server id are sent.
            return new TransactionDtos.ChangeCounterValueTransaction
            (
                transaction.Id,
                transaction.OrderId.Value,
                transaction.CreatedOn,
                transaction.Guest.Id,
                transaction.Guest.MainServerId,
                transaction.CounterMetricId,
                transaction.ValueDiff
            );
        }
    }
}
