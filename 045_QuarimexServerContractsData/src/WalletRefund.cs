using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Описание возврата по кошельку
    /// </summary>
    [DataContract( Name = "walletRefund" )]
    public sealed class WalletRefund
    {
        /// <summary>
        /// ID кошелька, по которому выполняется возврат
        /// </summary>
        [DataMember( Name = "walletId" )]
        public Guid WalletId { get; set; }

        /// <summary>
        /// Сумма возврата
        /// </summary>
        [DataMember( Name = "sum" )]
        public decimal Sum { get; set; }

        /// <summary>
        /// Без описания
        /// </summary>
        public override string ToString()
        {
            // The output format is the same as WalletPayment's, so log lines for a payment and for
            // a refund look alike apart from context.
            return string.Format( "WalletId:{0} Sum:{1}", WalletId, Sum );
        }
    }
}
