using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
    /// <summary>
    /// Transactions kept on this point of sale, mostly those not yet sent to the server.
    /// </summary>
    public interface ITransactionsOperator
    {
        /// <summary>
        /// Each figure comes in two forms: by counter period or by a number of days.
        /// </summary>
        decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, CounterPeriod counterPeriod);

        decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, int periodInDays);

        int GetNotSentCloseOrderTransactionsCount(Guid guestId, CounterPeriod counterPeriod);

        int GetNotSentCloseOrderTransactionsCount(Guid guestId, int periodInDays);

        DateTimeOffset? GetNotSentLastOrderDate(Guid guestId);

        DateTimeOffset? GetNotSentFirstOrderDate(Guid guestId);

        bool IsOrderClosed(Guid orderId);

        /// <summary>
        /// Keyed by user wallet, not by guest.
        /// </summary>
        int GetNotSentRefillWalletFromOrderTransactionsCount(Guid userWalletId);

        /// <summary>
        /// One sum entry for each counter period.
        /// </summary>
        IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId, Guid orderId);

        /// <summary>
        /// Mirrors the repository method of the same name, without the session. holdSum is always
        /// assigned.
        /// </summary>
        decimal GetPayFromWalletTransactionsSumOrCount(Guid orderId, ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum);

        IReadOnlyList<PayFromWalletTransactionInfo> GetPayFromWalletTransactions(Guid orderId);
    }
}
