using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Информация, необходимая для возврата по приходному чеку
    /// </summary>
    [DataContract( Name = "refundInfo" )]
    public sealed class RefundInfo
    {
        /// <summary>
        /// Информация о возвратах по внутренним кошелькам
        /// </summary>
        [DataMember( Name = "walletRefunds" )]
        public WalletRefund[] WalletRefunds { get; set; }
    }
}
