namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Cancels a hold on wallet money; no balance before the cancel is recorded.
    /// </summary>
    [DataContract]
    public class CancelHoldMoneyTransaction : CancelMoneyWalletTransaction
    {
        /// <summary>
        /// Создает транзакцию отмены зачисления на кошелек
        /// </summary>
        /// <param name="id">идентификатор транзакции</param>
        /// <param name="parentTransactionId">идентификатор отменяемой транзакции</param>
        /// <param name="walletId">идентификатор кошелька</param>
        /// <param name="sum">сумма</param>
        /// <param name="createdOn">время создания транзакции</param>
        public CancelHoldMoneyTransaction(
            Guid id,
            Guid parentTransactionId,
            Guid walletId,
            decimal sum,
            DateTimeOffset createdOn)
            : base(id, parentTransactionId, walletId, sum, null, createdOn)
        {
        }

        /// <summary>
        /// Parameterless constructor for the serializer; Count is set only through its setter.
        /// </summary>
        public CancelHoldMoneyTransaction()
        {
        }

        /// <summary>
        /// Количество
        /// </summary>
        [DataMember(Name = "count")]
        public int? Count { get; set; }
    }
}
