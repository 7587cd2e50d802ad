namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Cancels a wallet refill that came from an order; Count is filled only for order-line
    /// refills.
    /// </summary>
    [DataContract]
    public class CancelRefillWalletFromOrderTransaction : CancelMoneyWalletTransaction
    {
        /// <summary>
        /// Создает транзакцию отмены оплаты
        /// </summary>
        /// <param name="id">идентификатор транзакции</param>
        /// <param name="parentTransactionId">идентификатор отменяемой транзакции</param>
        /// <param name="sum">сумма</param>
        /// <param name="createdOn">время создания транзакции</param>
        /// <param name="count">Количество позиций, указывается только в контексте строки заказа</param>
        public CancelRefillWalletFromOrderTransaction(
            Guid id, 
            Guid parentTransactionId, 
            Guid walletId,
            decimal sum, 
            int? count,
            decimal? balanceBefore, 
            DateTimeOffset createdOn)
            : base(id, parentTransactionId, walletId, sum, balanceBefore, createdOn)
        {
            // Null when the refill is not tied to a single order line.
            this.Count = count;
        }

        /// <summary>
        /// Parameterless constructor for the serializer.
        /// </summary>
        public CancelRefillWalletFromOrderTransaction()
        {
        }

        /// <summary>
        /// Количество
        /// </summary>
        [DataMember(Name = "count")]
        public int? Count { get; set; }
    }
}
