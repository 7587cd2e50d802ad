namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Cancels a payment taken from a wallet; the constructor leaves Count unset.
    /// </summary>
    [DataContract]
    public class CancelPayFromWalletTransaction : CancelMoneyWalletTransaction
    {
        /// <summary>
        /// Создает транзакцию отмены списания с кошелька
        /// </summary>
        /// <param name="id">идентификатор транзакции</param>
        /// <param name="parentTransactionId">идентификатор отменяемой транзакции</param>
        /// <param name="sum">сумма</param>
        /// <param name="createdOn">время создания транзакции</param>
        public CancelPayFromWalletTransaction(
            Guid id, 
            Guid parentTransactionId,
            Guid walletId,
            decimal sum, 
            decimal? balanceBefore,
            DateTimeOffset createdOn)
            : base(id, parentTransactionId, walletId, sum, balanceBefore, createdOn)
        {
        }

        /// <summary>
        /// Parameterless constructor for the serializer.
        /// </summary>
        public CancelPayFromWalletTransaction()
        {
        }

        /// <summary>
        /// Количество
        /// </summary>
        [DataMember(Name = "count")]
        public int? Count { get; set; }
    }
}
