/*
 * Read-only contract for a transaction charged to a wallet: sum, optional count, creation time,
 * optional external id and its own id.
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
        /// <summary>
        /// Кошелек для списания.
        /// </summary>
        Wallet Wallet { get; }

        Guid Id { get; }
    }
}
