/*
 * Read-only view of a payment from a wallet balance: its id, sum, optional count, creation time
 * and optional external id.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public interface IPayFromBalanceTransaction
    {
        decimal Sum { get; }
        int? Count { get; }
        DateTimeOffset CreatedOn { get; }
        Guid? ExternalTransactionId { get; }
        Wallet Wallet { get; }
        Guid Id { get; }
    }
}
