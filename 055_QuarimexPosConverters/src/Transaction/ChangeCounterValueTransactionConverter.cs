/*
 * Builds the server DTO for a change to a guest's counter value. It passes the order id through
 * .Value, the guest's local id and MainServerId, the counter metric and the signed value
 * difference, and it sets every field through the constructor.
 */
using Quarimex.Pos.Domain.BO.Transaction;
using ChangeCounterValueTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.ChangeCounterValueTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	public static class ChangeCounterValueTransactionConverter
	{
		public static ChangeCounterValueTransactionDto ToApiDto(this ChangeCounterValueTransaction transaction)
		{
			return new ChangeCounterValueTransactionDto(transaction.Id, transaction.OrderId.Value, transaction.CreatedOn, transaction.Guest.Id,
				transaction.Guest.MainServerId, transaction.CounterMetricId, transaction.ValueDiff, transaction.TerminalGroupId);
		}
	}
}
