/*
 * Holds the per-wallet refund entries that a RefundRequest carries in its refundInfo member.
 */
namespace Quarimex.Server.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Refunding information.
    /// </summary>
    [DataContract(Name = "refundInfo")]
    public sealed class RefundInfo
    {
        [DataMember(Name = "walletRefunds")]
        public WalletRefund[] WalletRefunds { get; set; }
    }
}
