using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    /// <inheritdoc />
    /// <summary>
    /// Транзакция - "Отмена резервирования"
    /// </summary>
    [DataContract]
    public class CancelHoldMoneyTransaction : CancelMoneyWalletTransaction
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public CancelHoldMoneyTransaction( Guid id,
                                           Guid parentTransactionId,
                                           Guid walletId,
                                           decimal sum,
                                           decimal? balanceBefore,
                                           DateTimeOffset createdOn,
                                           Guid? terminalGroupId)
            : base( id, parentTransactionId, walletId, sum, balanceBefore, createdOn, terminalGroupId)
        {
        }

        /// <inheritdoc />
        public CancelHoldMoneyTransaction()
        {
        }

        /// <summary>
        /// Количество
        /// </summary>
        [DataMember( Name = "count" )]
        public int? Count { get; set; }
    }
}
