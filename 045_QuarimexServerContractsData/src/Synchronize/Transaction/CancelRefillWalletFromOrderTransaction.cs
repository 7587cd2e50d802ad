/*
 * Records the reversal of a wallet refill made from an order. It reuses the wallet cancellation
 * base for the wallet, sum, balance and parent link, and adds a count. Unlike the hold and
 * wallet-payment cancellations, this class sets its count in the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    /// <inheritdoc />
    /// <summary>
    /// Транзакция - "Отмена пополнения кошелка из заказа"
    /// </summary>
    [DataContract]
    public class CancelRefillWalletFromOrderTransaction : CancelMoneyWalletTransaction
    {
        /// <inheritdoc />
        public CancelRefillWalletFromOrderTransaction( Guid id,
                                               Guid parentTransactionId,
                                               Guid walletId,
                                               decimal sum,
                                               int? count,
                                               decimal? balanceBefore,
                                               DateTimeOffset createdOn,
                                               Guid? terminalGroupId)
            : base( id, parentTransactionId, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
            // The count argument sits between sum and balanceBefore but is not passed to the base,
            // so it is kept only on this subclass.
            Count = count;
        }

        /// <inheritdoc />
        public CancelRefillWalletFromOrderTransaction()
        {
        }

        /// <summary>
        /// Количество
        /// </summary>
        [DataMember( Name = "count" )]
        public int? Count { get; set; }
    }
}
