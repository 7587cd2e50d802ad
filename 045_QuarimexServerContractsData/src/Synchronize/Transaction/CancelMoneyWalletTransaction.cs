/*
 * Shared base for cancelling a money operation on an internal wallet, which the hold,
 * wallet-payment and refill cancellations all extend. It adds only the link to the cancelled
 * transaction. The constructor forwards the wallet, sum, balance, time and terminal group to the
 * wallet-transaction base and keeps the parent ID for itself.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    /// <inheritdoc />
    /// <summary>
    /// Отмена транзакции снятия/добавления
    /// </summary>
    [DataContract]
    public abstract class CancelMoneyWalletTransaction : MoneyWalletTransaction
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        protected CancelMoneyWalletTransaction(Guid id,
                                               Guid parentTransactionId,
                                               Guid walletId,
                                               decimal sum,
                                               decimal? balanceBefore,
                                               DateTimeOffset createdOn,
                                               Guid? terminalGroupId)
            : base(id, walletId, sum, balanceBefore, createdOn, terminalGroupId)

        {
            // The wallet-transaction base takes no parent ID, so it is stored here; every subclass
            // constructor must pass the cancelled transaction's ID through this constructor to set
            // it.
            ParentTransactionId = parentTransactionId;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        protected CancelMoneyWalletTransaction()
        {
        }


        /// <summary>
        /// ID транзакции, которая отменяется.
        /// </summary>
        [DataMember( Name = "parentTransactionId" )]
        public Guid ParentTransactionId { get; set; }
    }
}
