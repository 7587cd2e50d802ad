using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    /// <inheritdoc />
    /// <summary>
    /// Транзакция - "Отмена снятия с внутреннего кошелька"
    /// </summary>
    [DataContract]
    public class CancelPayFromWalletTransaction : CancelMoneyWalletTransaction
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public CancelPayFromWalletTransaction( Guid id,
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
        public CancelPayFromWalletTransaction()
        {
        }

        /// <summary>
        /// Количество
        /// </summary>
        [DataMember( Name = "count" )]
        public int? Count { get; set; }
    }
}
