using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Transaction;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Transactions of this point of sale. Most queries keep only those not reset, those not sent,
    /// or both, as each name says.
    /// </summary>
    public interface ITransactionRepository : IRepository<Transaction>, IReadonlyRepository<Transaction>
    {
        IList<Transaction> GetAllByOrderId(ISession session, Guid orderId);

        /// <summary>
        /// Same as the overload above, narrowed to one transaction type.
        /// </summary>
        IList<TType> GetAllByOrderId<TType>(ISession session, Guid orderId) where TType : Transaction;

        int GetNotResetNotSentRefillWalletFromOrderTransactionsCount(ISession session, UserWallet userWallet);

        /// <summary>
        /// Sum and count below cover the same set of not reset, not sent close-order transactions
        /// of the guest.
        /// </summary>
        decimal GetNotResetNotSentCloseOrderTransactionsSum(ISession session, Guid guestId, DateTimeOffset? createdFrom);

        int GetNotResetNotSentCloseOrderTransactionsCount(ISession session, Guid guestId, DateTimeOffset? createdFrom);

        bool IsOrderClosed(ISession session, Guid orderId);

        IList<IPayFromBalanceTransaction> GetNotResetPayFromBalanceOrHoldMoneyTransactions(ISession session, Guest guest, Guid? certificateId, Guid orderId);

        /// <summary>
        /// excludeOrderId defaults to null. When it is given, that order's transactions are left
        /// out.
        /// </summary>
        IList<IPayFromBalanceTransaction> GetNotResetNotSentPayFromWalletTransactions(ISession session, Guest guest, Guid walletId, Guid? excludeOrderId = null);

        decimal GetNotSentWalletTransactionsSum(ISession session, Guid guestId, Wallet wallet);

        decimal GetNotSentCertificateTransactionsSum(ISession session, Certificate certificate);

        DateTimeOffset? GetNotSentLastCloseOrderDate(ISession session, Guid guestId);

        DateTimeOffset? GetNotSentFirstCloseOrderDate(ISession session, Guid guestId);

        IList<RefillWalletFromOrderTransaction> GetNotResetRefillWalletFromOrderTransactions(ISession session, Guest guest, Guid orderId);

        bool CheckIfExistsByOrderId<TTransactionType>(ISession session, Guid orderId) where TTransactionType : Transaction;

        /// <summary>
        /// Transactions not exported to the main server yet, in the order they were made.
        /// </summary>
        IList<Transaction> GetNotExported(ISession session, int count);

        IList<WelcomeBonusTransaction> GetNotExportedWelcomeBonusTransactions(ISession session);

        /// <summary>
        /// Ids only, from the same set that GetNotExported reads.
        /// </summary>
        ICollection<Guid> GetNotExportedIds(ISession session, int count);

        /// <summary>
        /// holdSum is an out parameter, so it is always assigned, even when includeHoldSum is
        /// false.
        /// </summary>
        decimal GetPayFromWalletTransactionsSumOrCount(ISession session, Guid orderId, ProgramType? programType, Guid? walletId,
            bool includeHoldSum, out decimal holdSum);

        IReadOnlyList<IPayFromBalanceTransaction> GetPayFromWalletTransactions(ISession session, Guid orderId);

        int ConfirmTransactions(ISession session, Guid orderId, Guest guest);

        /// <summary>
        /// The flag decides whether the order's pay-from-balance transactions are deleted together
        /// with the rest.
        /// </summary>
        void ClearUnconfirmedTransactions(ISession session, Guid orderId, bool deletePayFromBalanceTransactions);

        /// <summary>
        /// Two overloads: one resets a payment from balance within its order, the other a wallet
        /// refill.
        /// </summary>
        void ResetTransaction(ISession session, PosOrder order, IPayFromBalanceTransaction payFromBalanceTransaction);

        void ResetTransaction(ISession session, RefillWalletFromOrderTransaction transaction);

        decimal GetUnconfirmedPayFromWalletTransactionsSum(ISession session, Guest guest, Wallet wallet, Guid? excludeOrderId);

        /// <summary>
        /// Counterpart of the RecreateDeletedOrders server command.
        /// </summary>
        void RecreateDeletedOrdersForNotSentTransactions(ISession session);
    }
}
